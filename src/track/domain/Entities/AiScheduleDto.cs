using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace track.domain.Entities
{
    [Table("AiSchedules")]
    public class AiScheduleDto
    {
        /// <summary>
        /// The key is Id alone, so nothing here stops two rows for one employee on one Date.
        /// </summary>
        [Key]
        public Guid Id { get; set; }

        public Guid IdEmployee { get; set; }

        public Guid IdSchedule { get; set; }

        public DateTime Date { get; set; }

        public bool IsManual { get; set; }
    }
}
