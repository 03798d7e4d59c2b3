namespace track.application.Dtos.Helpers
{
    /// <summary>The settings as they apply to one employee: the hour-package caps, in minutes (0: no cap).</summary>
    public class EmployeeParameterSettings
    {
        public int HourPackageMaxMonthPass { get; set; }

        public int HourPackageMaxQuarterPass { get; set; }

        public int HourPackageYearTransitionMinutes { get; set; }
    }
}
