using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace track.domain.Entities
{
    /// <summary>
    /// Id alone is the key, so the same employee and cost center pair may appear twice.
    /// </summary>
    [Table("EmployeeCostCenter")]
    public class EmployeeCostCenterDto
    {
        [Key]
        public Guid Id { get; set; }

        public Guid IdEmployees { get; set; }

        public Guid IdCostCenter { get; set; }
    }
}
