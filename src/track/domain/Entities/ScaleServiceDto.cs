using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace track.domain.Entities
{
    [Table("ScalesServices")]
    public class ScaleServiceDto
    {
        [Key]
        public Guid Id_ScalesServices { get; set; }

        public string Name { get; set; }

        public string Code { get; set; }

        /// <summary>
        /// Non-nullable; when never set it reads as Guid.Empty.
        /// </summary>
        public Guid Id_Father { get; set; }

        public string Description { get; set; }

        public string Abbreviation { get; set; }

        /// <summary>
        /// Int bounds; this class does not check MinEmpQuant against MaxEmpQuant.
        /// </summary>
        public int MinEmpQuant { get; set; }

        public int MaxEmpQuant { get; set; }

        public Guid IdDepartment { get; set; }

        public DateTime StartDate { get; set; }

        public DateTime EndDate { get; set; }

        /// <summary>
        /// Whole hours only, since it is an int.
        /// </summary>
        public int NumberOfHoursPerWorkingDay { get; set; }

        public string ServType { get; set; }

        public DateTime? DeletedAt { get; set; }
    }
}
