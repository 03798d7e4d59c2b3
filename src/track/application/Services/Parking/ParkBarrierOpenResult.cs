namespace track.application.Services.Parking
{
    /// <summary>The outcome of IParkBarrierOpener.OpenAsync.</summary>
    public sealed class ParkBarrierOpenResult
    {
        public bool Success { get; set; }

        /// <summary>
        /// Never initialized, so it stays null unless the opener sets it.
        /// </summary>
        public string Message { get; set; }
    }
}
