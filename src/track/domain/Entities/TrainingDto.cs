using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace track.domain.Entities
{
    [Table("Training")]
    public class TrainingDto
    {
        [Key]
        public Guid IdTraining { get; set; }

        public string Name { get; set; }

        public DateTime DateTraining { get; set; }

        public string Description { get; set; }

        public Guid IdEmployee { get; set; }

        /// <summary>
        /// Non-nullable; when never set it reads as Guid.Empty.
        /// </summary>
        public Guid IdTrainingCourse { get; set; }

        /// <summary>
        /// Whole hours only, as an int.
        /// </summary>
        public int NumberOfHours { get; set; }

        public bool Presence { get; set; }

        public bool Efficiency { get; set; }

        public string Area { get; set; }

        public string EntityName { get; set; }
    }
}
