using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace track.domain.Entities
{
    [Table("Schedules")]
    public class ScheduleDto
    {
        [Key]
        public Guid IdSchedules { get; set; }

        public string Name { get; set; }

        public bool Enabled { get; set; }

        public string Abbreviation { get; set; }

        public string Code { get; set; }

        public bool AvailableToAllDepartments { get; set; }

        public bool CountAsNightHours { get; set; }

        /// <summary>
        /// The hour fields are DateTime, not TimeSpan, so each also carries a date part.
        /// </summary>
        public DateTime EntryHour { get; set; }

        public DateTime ExitHour { get; set; }

        public DateTime StartEntryHour { get; set; }

        public DateTime StopEntryHour { get; set; }

        public DateTime StartExitHour { get; set; }

        public DateTime StopExitHour { get; set; }

        public DateTime MinWorkHours { get; set; }

        public string Color { get; set; }

        public string TextColor { get; set; }

        /// <summary>
        /// Not mapped: these three are never read from or written to the Schedules table. They must
        /// be filled in code after loading.
        /// </summary>
        [NotMapped]
        public bool EmployeeHasSchedule { get; set; }

        [NotMapped]
        public DateTime StartOfDay { get; set; }

        [NotMapped]
        public DateTime EndOfDay { get; set; }

        public DateTime? DeletedAt { get; set; }
    }
}
