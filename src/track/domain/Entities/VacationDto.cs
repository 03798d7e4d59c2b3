using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace track.domain.Entities
{
    [Table("Vacations")]
    public class VacationDto
    {
        [Key]
        public Guid IdVacations { get; set; }

        public Guid IdEmployees { get; set; }

        public DateTime StartDate { get; set; }

        public DateTime EndDate { get; set; }

        public DateTime DateOfProccess { get; set; }

        /// <summary>
        /// Stored on its own; it is not recomputed from StartDate and EndDate here.
        /// </summary>
        public int NumberDays { get; set; }

        public string Observations { get; set; }

        public bool Old { get; set; }

        public bool Approved { get; set; }

        public bool ApprovedByAdmin { get; set; }

        public bool ApprovedBySuperior { get; set; }

        /// <summary>
        /// TypeVacation and IdVacationsType are both Guids, and neither is derived from the other.
        /// </summary>
        public Guid TypeVacation { get; set; }

        public Guid IdVacationsType { get; set; }
    }
}
