using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace track.domain.Entities
{
    /// <summary>
    /// Maps to the plural Absences table, so renaming the class leaves the table name unchanged.
    /// </summary>
    [Table("Absences")]
    public class AbsenceDto
    {
        [Key]
        public Guid IdAbsences { get; set; }

        public Guid IdEmployees { get; set; }

        public DateTime StartDate { get; set; }

        public DateTime EndDate { get; set; }

        public DateTime DateOfProccess { get; set; }

        public int NumberDays { get; set; }

        /// <summary>
        /// Reason holds a Guid, not text, and an unset value is Guid.Empty.
        /// </summary>
        public Guid Reason { get; set; }

        public string Comments { get; set; }

        public string Justify { get; set; }

        public bool Approved { get; set; }

        public bool ApprovedBySuperior { get; set; }

        public int Hours { get; set; }

        public int Minutes { get; set; }
    }
}
