using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace track.domain.Entities
{
    [Table("TimeZonesGroupsSchedules")]
    public class TimeZoneGroupScheduleDto
    {
        [Key]
        public Guid IdTimeZonesGroupsSchedules { get; set; }

        public Guid IdTimeZones { get; set; }

        public Guid IdGroups { get; set; }

        public Guid IdDevices { get; set; }

        /// <summary>
        /// StartDate and EndDate are required; their order is not checked here.
        /// </summary>
        public DateTime StartDate { get; set; }

        public DateTime EndDate { get; set; }

        /// <summary>
        /// Plain ints with no range check.
        /// </summary>
        public int DoorsInBio { get; set; }

        public int FloorsInEc16 { get; set; }

        public DateTime? DeletedAt { get; set; }
    }
}
