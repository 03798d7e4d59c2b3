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

        public DateTime? DeletedAt { get; set; }
    }
}
