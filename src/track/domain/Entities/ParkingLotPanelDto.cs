using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace track.domain.Entities
{
    [Table("ParkingLotsPanels")]
    public class ParkingLotPanelDto
    {
        [Key]
        public Guid IdParkingLotsPanels { get; set; }

        public Guid IdDevices { get; set; }

        public Guid IdRelay { get; set; }

        public Guid IdParkingLots { get; set; }

        public Guid IdParkingLotsStates { get; set; }

        public Guid IdPanels { get; set; }

        /// <summary>
        /// InfoDisplay is free text. Every reference here is a non-nullable Guid, so each row holds
        /// a device, relay, lot, state and panel id.
        /// </summary>
        public string InfoDisplay { get; set; }

        public DateTime? CreatedAt { get; set; }

        public DateTime? UpdatedAt { get; set; }

        public DateTime? DeletedAt { get; set; }
    }
}
