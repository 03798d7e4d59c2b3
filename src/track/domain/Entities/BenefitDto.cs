using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace track.domain.Entities
{
    /// <summary>
    /// The table name is the singular Benefit, and it must be kept if the class is renamed.
    /// </summary>
    [Table("Benefit")]
    public class BenefitDto
    {
        [Key]
        public Guid IdBenefit { get; set; }

        public string Name { get; set; }

        public bool IsActive { get; set; }
    }
}
