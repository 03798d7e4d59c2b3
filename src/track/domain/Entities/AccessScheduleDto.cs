using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace track.domain.Entities
{
    [Table("AccessSchedules")]
    public class AccessScheduleDto
    {
        [Key]
        public Guid IdAccessSchedules { get; set; }

        public string Name { get; set; }

        public DateTime Start { get; set; }

        public DateTime Stop { get; set; }

        /// <summary>
        /// A null DeletedAt means no deletion time is stored, so the column must accept NULL.
        /// </summary>
        public DateTime? DeletedAt { get; set; }
    }
}
