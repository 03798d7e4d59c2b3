using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace track.domain.Entities
{
    [Table("EmployeeContract")]
    public class EmployeeContractDto
    {
        [Key]
        public Guid IdEmployeeContract { get; set; }

        public Guid IdEmployee { get; set; }

        public Guid IdContract { get; set; }

        public DateTime StartDate { get; set; }

        /// <summary>
        /// This field is nullable, so a contract may have no end date.
        /// </summary>
        public DateTime? EndDate { get; set; }
    }
}
