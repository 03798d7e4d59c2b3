using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace track.domain.Entities
{
    [Table("ParkingTariffTables")]
    public class ParkingTariffTableDto
    {
        [Key]
        public Guid IdParkingTariffTables { get; set; }

        public Guid IdParkingTariffs { get; set; }

        public string Name { get; set; }

        public string Weekdays { get; set; }

        /// <summary>
        /// Validity is held as month and day pairs with no year column, so a range cannot name a
        /// specific year. Days are not checked against month lengths.
        /// </summary>
        public int ValidFromMonth { get; set; }

        public int ValidFromDay { get; set; }

        public int ValidToMonth { get; set; }

        public int ValidToDay { get; set; }

        public int TimeFromMinutes { get; set; }

        public int TimeToMinutes { get; set; }

        public bool HolidayOnly { get; set; }

        public DateTime? CreatedAt { get; set; }

        public DateTime? UpdatedAt { get; set; }

        public DateTime? DeletedAt { get; set; }
    }
}
