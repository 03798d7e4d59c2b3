using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace track.domain.Entities
{
    [Table("SchedulesChanges")]
    public class ScheduleChangeDto
    {
        [Key]
        public Guid IdSchedulesChange { get; set; }

        public Guid IdEmployee { get; set; }

        /// <summary>
        /// Day, Month and Year are stored next to Date; setting one does not update the others.
        /// </summary>
        public DateTime Date { get; set; }

        public int Day { get; set; }

        public int Month { get; set; }

        public int Year { get; set; }

        public Guid IdScheduleBefore { get; set; }

        public Guid IdScheduleAfter { get; set; }

        public string Comments { get; set; }

        public int Status { get; set; }
    }
}
