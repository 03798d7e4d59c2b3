using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace track.domain.Entities
{
    [Table("Rooms")]
    public class RoomDto
    {
        [Key]
        public Guid IdRooms { get; set; }

        /// <summary>
        /// Non-nullable; every room carries an IdSpaces Guid.
        /// </summary>
        public Guid IdSpaces { get; set; }

        public string Name { get; set; }

        public string Code { get; set; }

        public bool Active { get; set; }

        public DateTime StartDate { get; set; }

        public DateTime EndDate { get; set; }

        /// <summary>
        /// Int durations; this class does not check MinDuration against MaxDuration.
        /// </summary>
        public int MinDuration { get; set; }

        public int MaxDuration { get; set; }
    }
}
