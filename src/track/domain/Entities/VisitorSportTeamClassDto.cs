using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace track.domain.Entities
{
    [Table("VisitorsSportTeamClasses")]
    public class VisitorSportTeamClassDto
    {
        [Key]
        public Guid IdVisitorsSportTeamClasses { get; set; }

        public Guid IdVisitors { get; set; }

        public Guid IdSportTeamClasses { get; set; }

        /// <summary>
        /// Start and Stop are required; their order is not checked here.
        /// </summary>
        public DateTime Start { get; set; }

        public DateTime Stop { get; set; }
    }
}
