using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using track.domain.Enums;

namespace track.domain.Entities
{
    [Table("TrainingCourse")]
    public class TrainingCourseDto
    {
        [Key]
        public Guid IdTrainingCourse { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public string Area { get; set; }

        /// <summary>
        /// Enum-typed. If stored by number, renumbering TrainingDeliveryType members changes what
        /// existing rows mean.
        /// </summary>
        public TrainingDeliveryType DeliveryType { get; set; }

        public bool IsMandatory { get; set; }

        /// <summary>
        /// Whole minutes only, as an int.
        /// </summary>
        public int DefaultMinutes { get; set; }

        public string ReferencePeriod { get; set; }

        public string Initiative { get; set; }

        public string Schedule { get; set; }
    }
}
