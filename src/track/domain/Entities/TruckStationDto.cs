using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace track.domain.Entities
{
    [Table("TruckStation")]
    public class TruckStationDto
    {
        [Key]
        public Guid IdTruckStation { get; set; }

        public Guid IdEmployee { get; set; }

        /// <summary>
        /// This class does not enforce one row per employee, year and month.
        /// </summary>
        public int Year { get; set; }

        public int Month { get; set; }

        public int Quantity { get; set; }

        /// <summary>
        /// Minutes are ints, kept separately for weekdays and Saturdays.
        /// </summary>
        public int WeekdayMinutesConsumed { get; set; }

        public int SaturdayMinutesConsumed { get; set; }

        public Guid IdCreatedByEmployee { get; set; }
    }
}
