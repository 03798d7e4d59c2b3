using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace track.domain.Entities
{
    [Table("EmployeeCareerFunction")]
    public class EmployeeCareerFunctionDto
    {
        [Key]
        public Guid IdEmployeeCareerFunction { get; set; }

        public Guid IdEmployee { get; set; }

        public Guid IdCareerFunction { get; set; }

        public DateTime StartDate { get; set; }

        /// <summary>
        /// EndDate is non-nullable, unlike EmployeeContractDto.EndDate, so every row needs an end
        /// value.
        /// </summary>
        public DateTime EndDate { get; set; }

        public bool IsPromotion { get; set; }
    }
}
