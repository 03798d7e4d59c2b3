using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace track.domain.Entities
{
    [Table("Gates")]
    public class GateDto
    {
        /// <summary>
        /// Explicit key, since IdGates matches neither the Id nor the GateDtoId convention.
        /// </summary>
        [Key]
        public Guid IdGates { get; set; }

        public string Name { get; set; }

        public Guid IdDeviceOpen { get; set; }

        public string RelayOpen { get; set; }

        public int OpenTime { get; set; }

        public DateTime? DeletedAt { get; set; }
    }
}
