using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace track.domain.Entities
{
    [Table("VisitorsSportAccessZones")]
    public class VisitorSportAccessZoneDto
    {
        [Key]
        public Guid IdVisitorsSportAccessZones { get; set; }

        public Guid IdVisitors { get; set; }

        public Guid IdAccessZones { get; set; }

        /// <summary>
        /// Type is a plain int stored beside the IdType Guid.
        /// </summary>
        public int Type { get; set; }

        public Guid IdType { get; set; }

        public DateTime StartDate { get; set; }

        public DateTime EndDate { get; set; }

        /// <summary>
        /// The daily, week and month entry counts are ints, and nothing here checks them.
        /// </summary>
        public int DailyEntries { get; set; }

        public int WeekEntries { get; set; }

        public int MonthEntries { get; set; }
    }
}
