namespace track.application.Dtos.Helpers
{
    /// <summary>
    /// The portal's settings, one property per Parameters row of the same name. The initial values
    /// are the defaults the seed rows carry.
    /// </summary>
    public class ParameterSettings
    {
        /// <summary>Employees added by the integrations get an hour package.</summary>
        public bool UseHourPackage { get; set; }

        /// <summary>The holiday and extra-hour flags given to employees added by the integrations.</summary>
        public bool IgnoreHolidays { get; set; }

        public bool IgnoreExtraHours { get; set; }

        /// <summary>The hours of each extra-hour entry kept out of the ERP exports.</summary>
        public decimal MinExtraHoursToExport { get; set; }

        /// <summary>The value of one meal allowance exported to PHC.</summary>
        public double MealAllowanceValue { get; set; } = 6.00;
    }
}
