/*
 * Outcome of applying a schedule sequence: Ok marks success with no error and the number of days
 * updated, while Fail records the error and sets the count to zero.
 */
namespace track.application.Interfaces
{
    public sealed class ScheduleSequenceApplyResult
    {
        public bool IsSuccess { get; set; }

        public ScheduleSequenceApplyError Error { get; set; }

        public int UpdatedDaysCount { get; set; }

        public static ScheduleSequenceApplyResult Ok(int updatedDaysCount) => new ScheduleSequenceApplyResult
        {
            IsSuccess = true,
            Error = ScheduleSequenceApplyError.None,
            UpdatedDaysCount = updatedDaysCount
        };

        public static ScheduleSequenceApplyResult Fail(ScheduleSequenceApplyError error) => new ScheduleSequenceApplyResult
        {
            IsSuccess = false,
            Error = error,
            UpdatedDaysCount = 0
        };
    }
}
