using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace track.domain.Entities
{
    [Table("AptitudeExamsEmployee")]
    public class AptitudeExamEmployeeDto
    {
        [Key]
        public Guid IdAptitudeExamsEmployee { get; set; }

        /// <summary>
        /// The singular IdAptitudeExam matches the key IdAptitudeExams by value, not by name.
        /// </summary>
        public Guid IdAptitudeExam { get; set; }

        public Guid IdEmployee { get; set; }

        public DateTime ExameDate { get; set; }

        public DateTime ExpirationDate { get; set; }

        public string Description { get; set; }
    }
}
