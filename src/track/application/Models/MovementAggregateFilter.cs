using System;
using System.Collections.Generic;

namespace track.application.Models
{
    /// <summary>The movements of these employees from StartDate to EndDate (both included).</summary>
    public class MovementAggregateFilter
    {
        public List<Guid> EmployeeIds { get; set; }

        public DateTime StartDate { get; set; }

        public DateTime EndDate { get; set; }

        /// <summary>Only the time-attendance movements (isTimeMoviment).</summary>
        public bool OnlyTimeMovements { get; set; }
    }
}
