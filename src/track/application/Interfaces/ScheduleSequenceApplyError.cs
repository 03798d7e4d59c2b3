namespace track.application.Interfaces
{
    public enum ScheduleSequenceApplyError
    {
        /// <summary>
        /// None is the only value and the enum's default, 0.
        /// </summary>
        None
    }
}
