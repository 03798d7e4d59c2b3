using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace track.domain.Entities
{
    /// <summary>
    /// Maps to the plural AccessZones table; AccessZoneDeviceDto carries its key IdAccessZones.
    /// </summary>
    [Table("AccessZones")]
    public class AccessZoneDto
    {
        [Key]
        public Guid IdAccessZones { get; set; }

        public string Name { get; set; }

        public string Code { get; set; }

        public string Description { get; set; }

        public bool Enable { get; set; }

        public int MaxCapacity { get; set; }
    }
}
