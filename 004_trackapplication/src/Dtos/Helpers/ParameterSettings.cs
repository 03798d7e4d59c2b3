using System;

namespace track.application.Dtos.Helpers
{
    /// <summary>
    /// The portal's settings, one property per Parameters row of the same name. The initial values
    /// are the defaults the seed rows carry.
    /// </summary>
    public class ParameterSettings
    {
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
    }
}
