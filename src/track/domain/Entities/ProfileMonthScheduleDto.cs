using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace track.domain.Entities
{
    [Table("ProfileMonthSchedules")]
    public class ProfileMonthScheduleDto
    {
        [Key]
        public Guid IdProfileMonthSchedules { get; set; }

        public Guid IdProfile { get; set; }

        public Guid IdMonthSchedules { get; set; }

        /// <summary>
        /// Year and Month are plain ints; nothing here limits Month to 1–12 or prevents duplicate
        /// periods for one profile.
        /// </summary>
        public int Year { get; set; }

        public int Month { get; set; }
    }
}
