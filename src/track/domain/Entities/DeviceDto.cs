using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace track.domain.Entities
{
    [Table("Devices")]
    public class DeviceDto
    {
        [Key]
        public Guid IdDevices { get; set; }

        public string Name { get; set; }

        public string Code { get; set; }

        public bool Enable { get; set; }

        /// <summary>
        /// Type is a Guid, not an enum, and an unset value is Guid.Empty.
        /// </summary>
        public Guid Type { get; set; }

        /// <summary>
        /// These are independent flags, so a device may be both a time device and an access device,
        /// or neither.
        /// </summary>
        public bool IsTimeDevice { get; set; }

        public bool IsAccessDevice { get; set; }

        public bool UseGroups { get; set; }

        public bool TimeAndAccessMovementDefinedInDevice { get; set; }

        public Guid IdMovimentsDirection { get; set; }

        public double EntryValue { get; set; }

        public DateTime? DeletedAt { get; set; }
    }
}
