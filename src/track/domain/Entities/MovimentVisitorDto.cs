using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace track.domain.Entities
{
    [Table("MovimentsVisitors")]
    public class MovimentVisitorDto
    {
        /// <summary>
        /// Marked as key explicitly, because by name alone the Id convention would not pick
        /// IdMovimentsVisitos.
        /// </summary>
        [Key]
        public Guid IdMovimentsVisitos { get; set; }

        public Guid IdVisitors { get; set; }

        public DateTime Date { get; set; }

        public int Day { get; set; }

        public int Month { get; set; }

        public int Year { get; set; }

        public Guid MovimentType { get; set; }

        public Guid IdMovimentsDirection { get; set; }

        public Guid Device { get; set; }

        public Guid IdDoor { get; set; }

        public int DoorID { get; set; }

        public string InfoString { get; set; }

        /// <summary>
        /// IdAccessSchedules and IdSportClasses are strings, whereas the other Id columns here are
        /// Guids.
        /// </summary>
        public string IdAccessSchedules { get; set; }

        public string CardNumber { get; set; }

        public string IdSportClasses { get; set; }

        public DateTime? CreatedAt { get; set; }

        public DateTime? DeletedAt { get; set; }
    }
}
