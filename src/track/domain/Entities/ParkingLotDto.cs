using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace track.domain.Entities
{
    [Table("ParkingLots")]
    public class ParkingLotDto
    {
        [Key]
        public Guid IdParkingLots { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public int MaxCapacity { get; set; }

        /// <summary>
        /// Both are plain ints, and nothing here keeps ActualOcupation between zero and
        /// MaxCapacity.
        /// </summary>
        public int ActualOcupation { get; set; }

        public bool Active { get; set; }
    }
}
