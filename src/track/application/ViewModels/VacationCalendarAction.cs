/*
 * Member order fixes integer values: None is 0, MarkHalfDayAfternoon is 5.
 */
namespace track.application.ViewModels
{
    public enum VacationCalendarAction
    {
        None,
        Mark,
        MarkHalfDayMorning,
        Unmark,
        Approve,
        MarkHalfDayAfternoon
    }
}
