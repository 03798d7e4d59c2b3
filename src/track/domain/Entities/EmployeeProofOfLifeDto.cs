using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace track.domain.Entities
{
    [Table("EmployeesProofOfLife")]
    public class EmployeeProofOfLifeDto
    {
        [Key]
        public Guid Id { get; set; }

        public Guid IdEmployees { get; set; }

        /// <summary>
        /// All three dates are required, and this type does not put them in any order.
        /// </summary>
        public DateTime DateProofOfLife { get; set; }

        public DateTime DateNextProofOfLife { get; set; }

        public DateTime DateRealProofOfLife { get; set; }

        public string Notes { get; set; }

        public bool Valid { get; set; }
    }
}
