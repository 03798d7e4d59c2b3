using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace track.domain.Entities
{
    /// <summary>
    /// Row of the Reasons table; the three bool flags are independent, so any combination of them
    /// can be stored.
    /// </summary>
    [Table("Reasons")]
    public class ReasonDto
    {
        [Key]
        public Guid IdReasons { get; set; }

        public string Name { get; set; }

        public string Code { get; set; }

        public string Abbreviation { get; set; }

        public string Description { get; set; }

        public string BackColor { get; set; }

        public string TextColor { get; set; }

        public bool DiscountFromSalary { get; set; }

        public bool JustifiedAbsences { get; set; }

        public bool DiscountMealAllowance { get; set; }

        public DateTime? DeletedAt { get; set; }
    }
}
