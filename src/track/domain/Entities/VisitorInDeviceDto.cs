using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace track.domain.Entities
{
    /// <summary>
    /// Join row linking a visitor to a device by Guid.
    /// </summary>
    [Table("VisitorsInDevices")]
    public class VisitorInDeviceDto
    {
        [Key]
        public Guid IdVisitorsInDevices { get; set; }

        public Guid IdVisitors { get; set; }

        public Guid IdDevices { get; set; }
    }
}
