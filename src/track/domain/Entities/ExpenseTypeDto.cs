using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace track.domain.Entities
{
    /// <summary>
    /// Bound to the ExpenseTypes table; renaming the class leaves that mapping unchanged.
    /// </summary>
    [Table("ExpenseTypes")]
    public class ExpenseTypeDto
    {
        [Key]
        public Guid Id { get; set; }

        public string Name { get; set; }
    }
}
