namespace track.application.Dtos.Helpers
{
    /// <summary>
    /// The portal's settings, one property per Parameters row of the same name. The initial values
    /// are the defaults the seed rows carry.
    /// </summary>
    public class ParameterSettings
    {
        /// <summary>Demo mode: PortalDemoSeeder builds the demonstration data (track.json Portal:UseDemo).</summary>
        public bool PortalUseDemo { get; set; }
    }
}
