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

        public DateTime? DeletedAt { get; set; }
    }
}
