using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace track.domain.Entities
{
    [Table("MovimentsVisitorsLogs")]
    public class MovimentVisitorLogDto
    {
        /// <summary>
        /// The key property shares the name IdMovimentsLogs with MovimentLogDto, but this class
        /// maps to its own MovimentsVisitorsLogs table.
        /// </summary>
        [Key]
        public Guid IdMovimentsLogs { get; set; }

        public Guid IdVisitors { get; set; }

        public DateTime Date { get; set; }

        public int Day { get; set; }

        public int Month { get; set; }

        public int Year { get; set; }

        public int AccessMethod { get; set; }

        public Guid IdDevice { get; set; }

        public Guid IdDoor { get; set; }

        public Guid IdMovimentsDirection { get; set; }

        public string CardNumber { get; set; }

        public DateTime? CreatedAt { get; set; }
    }
}
