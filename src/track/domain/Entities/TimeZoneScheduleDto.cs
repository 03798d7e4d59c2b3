using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace track.domain.Entities
{
    [Table("TimeZonesSchedules")]
    public class TimeZoneScheduleDto
    {
        [Key]
        public Guid IdTimeZonesSchedules { get; set; }

        public Guid IdTimeZones { get; set; }

        /// <summary>
        /// Each day slot is nullable, so an unassigned day is null here. In
        /// SportTeamClassesSportClasses it is Guid.Empty instead.
        /// </summary>
        public Guid? Sun { get; set; }

        public Guid? Mon { get; set; }

        public Guid? Tue { get; set; }

        public Guid? Wed { get; set; }

        public Guid? Thu { get; set; }

        public Guid? Fri { get; set; }

        public Guid? Sat { get; set; }

        public Guid? Hol { get; set; }

        public DateTime? CreatedAt { get; set; }

        public DateTime? UpdatedAt { get; set; }

        public DateTime? DeletedAt { get; set; }
    }
}
