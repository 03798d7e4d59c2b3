using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace track.domain.Entities
{
    /// <summary>
    /// The table name is plural while the class name is singular, and the attribute binds the two.
    /// </summary>
    [Table("AptitudeExams")]
    public class AptitudeExamDto
    {
        [Key]
        public Guid IdAptitudeExams { get; set; }

        public string Name { get; set; }
    }
}
