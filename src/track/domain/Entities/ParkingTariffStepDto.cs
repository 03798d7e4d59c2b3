using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace track.domain.Entities
{
    [Table("ParkingTariffSteps")]
    public class ParkingTariffStepDto
    {
        [Key]
        public Guid IdParkingTariffSteps { get; set; }

        public Guid IdParkingTariffs { get; set; }

        /// <summary>
        /// A step carries both IdParkingTariffs and IdParkingTariffTables; nothing here checks that
        /// the table belongs to the same tariff.
        /// </summary>
        public Guid IdParkingTariffTables { get; set; }

        public int FromMinutes { get; set; }

        public int IntervalMinutes { get; set; }

        public decimal Amount { get; set; }

        public DateTime? CreatedAt { get; set; }

        public DateTime? UpdatedAt { get; set; }

        public DateTime? DeletedAt { get; set; }
    }
}
