using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace track.domain.Entities
{
    [Table("TimeZonesEmployeesSchedules")]
    public class TimeZoneEmployeeScheduleDto
    {
        [Key]
        public Guid IdTimeZonesEmployeesSchedules { get; set; }

        public Guid IdTimeZones { get; set; }

        public Guid IdEmployees { get; set; }

        public Guid IdDevices { get; set; }

        /// <summary>
        /// StartDate and EndDate are required; their order is not checked here.
        /// </summary>
        public DateTime StartDate { get; set; }

        public DateTime EndDate { get; set; }

        /// <summary>
        /// DoorsInBio and FloorsInEc16 are plain ints with no range check.
        /// </summary>
        public int DoorsInBio { get; set; }

        public int FloorsInEc16 { get; set; }

        public DateTime? CreatedAt { get; set; }

        public DateTime? UpdatedAt { get; set; }

        public DateTime? DeletedAt { get; set; }
    }
}
