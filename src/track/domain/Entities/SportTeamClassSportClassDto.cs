using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace track.domain.Entities
{
    [Table("SportTeamClassesSportClasses")]
    public class SportTeamClassSportClassDto
    {
        [Key]
        public Guid IdSportTeamClassesSportClasses { get; set; }

        public Guid IdSportTeamClasses { get; set; }

        /// <summary>
        /// One non-nullable Guid per weekday. A day with nothing assigned reads as Guid.Empty,
        /// never null.
        /// </summary>
        public Guid Sun { get; set; }

        public Guid Mon { get; set; }

        public Guid Tue { get; set; }

        public Guid Wed { get; set; }

        public Guid Thu { get; set; }

        public Guid Fri { get; set; }

        public Guid Sat { get; set; }
    }
}
