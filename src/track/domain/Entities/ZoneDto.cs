using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace track.domain.Entities
{
    [Table("Zones")]
    public class ZoneDto
    {
        [Key]
        public Guid IdZones { get; set; }

        public string Name { get; set; }

        public Guid IdEmployees { get; set; }

        public bool Active { get; set; }

        /// <summary>
        /// Radius and Coordinates are both stored as strings, so any numeric use needs its own
        /// parsing.
        /// </summary>
        public string Radius { get; set; }

        public string Coordinates { get; set; }

        public DateTime StartHour { get; set; }

        public DateTime EndHour { get; set; }
    }
}
