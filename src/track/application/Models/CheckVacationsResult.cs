namespace track.application.Models
{
    /// <summary>The outcome of a vacation check: stored, or refused with the reason.</summary>
    public sealed class CheckVacationsResult
    {
        public bool Success { get; set; }

        public string ErrorMessage { get; set; }
    }
}
