using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace track.domain.Entities
{
    [Table("VisitorsSport")]
    public class VisitorSportDto
    {
        [Key]
        public Guid IdVisitorsSport { get; set; }

        public Guid IdVisitors { get; set; }

        /// <summary>
        /// Entry counts are ints, and StartDate and EndDate are required.
        /// </summary>
        public int DaillyEntries { get; set; }

        public int WeekEntries { get; set; }

        public DateTime StartDate { get; set; }

        public DateTime EndDate { get; set; }
    }
}
