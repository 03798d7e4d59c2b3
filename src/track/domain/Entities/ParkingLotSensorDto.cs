using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace track.domain.Entities
{
    [Table("ParkingLotSensors")]
    public class ParkingLotSensorDto
    {
        [Key]
        public Guid IdParkingLotSensors { get; set; }

        public Guid IdParkingLots { get; set; }

        /// <summary>
        /// IdSensor1 and IdSensor2 are both required Guids, and nothing here stops them from being
        /// equal.
        /// </summary>
        public Guid IdSensor1 { get; set; }

        public Guid IdSensor2 { get; set; }

        public Guid IdMovimentsDirection { get; set; }

        /// <summary>
        /// SensorsInterval is a plain int with no unit or range fixed by this class.
        /// </summary>
        public int SensorsInterval { get; set; }

        public bool IsOcupationCounter { get; set; }

        public Guid IdDevice { get; set; }

        public Guid IdDoor { get; set; }

        public DateTime? CreatedAt { get; set; }

        public DateTime? UpdatedAt { get; set; }

        public DateTime? DeletedAt { get; set; }
    }
}
