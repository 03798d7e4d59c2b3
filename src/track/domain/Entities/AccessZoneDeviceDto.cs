using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace track.domain.Entities
{
    /// <summary>
    /// Each row pairs one access zone with one device through their Guid keys.
    /// </summary>
    [Table("AccessZonesDevices")]
    public class AccessZoneDeviceDto
    {
        [Key]
        public Guid IdAccessZonesDevices { get; set; }

        public Guid IdAccessZones { get; set; }

        public Guid IdDevices { get; set; }
    }
}
