namespace track.domain.Enums
{
    /// <summary>RecruitmentVacancy.status.</summary>
    public enum RecruitmentVacancyStatus
    {
        /// <summary>
        /// Implicit values: Open is 0 and Closed is 1, so reordering changes them.
        /// </summary>
        Open,
        Closed
    }
}
