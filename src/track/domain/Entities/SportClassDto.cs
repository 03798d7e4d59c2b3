using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace track.domain.Entities
{
    [Table("SportClasses")]
    public class SportClassDto
    {
        [Key]
        public Guid IdSportClasses { get; set; }

        public string Name { get; set; }

        public bool Enable { get; set; }

        /// <summary>
        /// The days are held as one string, not as one flag per day.
        /// </summary>
        public string DaysWeek { get; set; }

        public DateTime Start { get; set; }

        public DateTime Stop { get; set; }

        /// <summary>
        /// Nullable, so a class can exist with no access zone.
        /// </summary>
        public Guid? IdAccessZones { get; set; }
    }
}
