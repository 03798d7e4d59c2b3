using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace track.domain.Entities
{
    [Table("DevicesInbioConfiguration")]
    public class DeviceInbioConfigurationDto
    {
        [Key]
        public Guid IdDevicesInbioConfiguration { get; set; }

        public Guid IdDevices { get; set; }

        public string DoorNumber { get; set; }

        /// <summary>
        /// EntryOrExit and the door flags are plain ints, and this type limits none of them to 0 or
        /// 1.
        /// </summary>
        public int EntryOrExit { get; set; }

        public int IsTimeDoor { get; set; }

        public int IsAccessDoor { get; set; }
    }
}
