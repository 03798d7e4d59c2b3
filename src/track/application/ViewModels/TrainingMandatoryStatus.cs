/*
 * Four training states; Ok is zero, so an unset value reads Ok.
 */
namespace track.application.ViewModels
{
    public enum TrainingMandatoryStatus
    {
        Ok,
        DueSoon,
        Overdue,
        NeverDone
    }
}
