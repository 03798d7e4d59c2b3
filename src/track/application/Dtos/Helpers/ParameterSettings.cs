using System;

namespace track.application.Dtos.Helpers
{
    /// <summary>
    /// The portal's settings, one property per Parameters row of the same name. The initial values
    /// are the defaults the seed rows carry.
    /// </summary>
    public class ParameterSettings
    {
        /// <summary>Every day of the period gets a report row, with a filler row for a day without a work resume.</summary>
        public bool AllDaysInReports { get; set; }

        /// <summary>Filler rows show the day's scheduled hours, absences and vacations; days with a schedule get one.</summary>
        public bool ShowExpectedHoursInAllReportDays { get; set; }

        /// <summary>Filler rows take the colours of their absence, vacation, holiday or weekend.</summary>
        public bool ShowAbsencesColor { get; set; } = true;

        public string VacationsBackColor { get; set; } = "LightGreen";

        public string VacationsTextColor { get; set; } = "Black";

        public string HolidaysBackColor { get; set; } = "LightBlue";

        public string HolidaysTextColor { get; set; } = "Black";

        public string WeekendsBackColor { get; set; } = "LightGray";

        public string WeekendsTextColor { get; set; } = "Black";

        /// <summary>Approved extra-hour records are rounded to steps of MinTimeForExtraHours minutes.</summary>
        public bool RoundExtraHours { get; set; }

        /// <summary>Rounding goes to the nearer step (half a step and above goes up) instead of down.</summary>
        public bool RoundExtraHoursUp { get; set; }

        /// <summary>The extra-hour rounding step, in minutes.</summary>
        public double MinTimeForExtraHours { get; set; } = 15;

        /// <summary>Reports show the full effective time instead of the effective time.</summary>
        public bool FullEffectiveHours { get; set; }

        /// <summary>The description of filler rows.</summary>
        public string DescriptionToAppearInDaysWithoutSchedule { get; set; } = "";

        /// <summary>Roles with OnlyIsDataBool see only the days with errors.</summary>
        public bool OnlyShowToRolesOnlyIsDataDaysWithErrors { get; set; }

        /// <summary>The cap, in minutes (0: none), on the hour-package balance carried into a month.</summary>
        public int HourPackageMaxMonthPass { get; set; }

        /// <summary>The cap carried into a quarter (January, May, September).</summary>
        public int HourPackageMaxQuarterPass { get; set; }

        /// <summary>The cap carried into a new year.</summary>
        public int HourPackageYearTransitionMinutes { get; set; }

        /// <summary>Minutes around a time punch in which another one drops it.</summary>
        public int TimeBetweenMovs { get; set; } = 1;

        public bool AntiPassbackEmployees { get; set; }

        /// <summary>Anti-passback looks back only to the last AntiPassbackTime of day (else one year).</summary>
        public bool AntiPassbackReset { get; set; }

        public DateTime AntiPassbackTime { get; set; }

        /// <summary>Minutes after a visitor's granted movement in which the next one is denied.</summary>
        public int TimeToAllowVisitorAccessMovements { get; set; }

        /// <summary>Punches without an event alternate entry and exit.</summary>
        public bool AutomaticAnalyseMovs { get; set; }

        public bool DoNotDiscountInSameSchedule { get; set; }

        /// <summary>Demo mode: PortalDemoSeeder builds the demonstration data (track.json Portal:UseDemo).</summary>
        public bool PortalUseDemo { get; set; }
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
