using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace track.domain.Entities
{
    [Table("ParkKiosks")]
    public class ParkKioskDto
    {
        [Key]
        public Guid IdParkKiosks { get; set; }

        public string Name { get; set; }

        public Guid IdDevices { get; set; }

        public bool IsEntry { get; set; }

        /// <summary>
        /// IdGates and IdParkingTariffs are nullable, so a kiosk may lack either. IdDevices is
        /// required and always holds a Guid.
        /// </summary>
        public Guid? IdGates { get; set; }

        public Guid? IdParkingTariffs { get; set; }

        public string PosArticleCode { get; set; }

        public string TicketTemplate { get; set; }

        public bool Active { get; set; }

        public DateTime? CreatedAt { get; set; }

        public DateTime? UpdatedAt { get; set; }

        public DateTime? DeletedAt { get; set; }
    }
}
