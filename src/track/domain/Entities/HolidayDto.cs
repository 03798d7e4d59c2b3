using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace track.domain.Entities
{
    [Table("Holidays")]
    public class HolidayDto
    {
        [Key]
        public Guid IdHolidays { get; set; }

        /// <summary>
        /// Day, Month and Year are separate ints with no date validation here, so this class would
        /// accept 31 February.
        /// </summary>
        public int Day { get; set; }

        public int Month { get; set; }

        public int Year { get; set; }

        public bool Fixed { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public Guid HolidayCity { get; set; }

        public bool HalfDay { get; set; }

        public DateTime? CreatedAt { get; set; }

        public DateTime? UpdatedAt { get; set; }

        public DateTime? DeletedAt { get; set; }
    }
}
