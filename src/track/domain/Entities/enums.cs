namespace track.domain.Entities
{
    /// <summary>The int codes stored in the tables' status and type columns.</summary>
    public static class enums
    {
        /// <summary>ApiBackgroundJob.status.</summary>
        public enum ApiBackgroundJobStatus
        {
            pending = 0,
            running = 1,
            done = 2,
            error = 3
        }

        /// <summary>ApiBackgroundJob.jobType.</summary>
        public enum ApiBackgroundJobType
        {
            recalculation = 1
        }
    }
}
