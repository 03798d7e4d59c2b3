using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace track.domain.Entities
{
    /// <summary>
    /// Maps to CanteenPlatesType, the table whose Id CanteenPlateDto points to.
    /// </summary>
    [Table("CanteenPlatesType")]
    public class CanteenPlateTypeDto
    {
        [Key]
        public Guid Id { get; set; }

        public string Name { get; set; }

        public DateTime? DeletedAt { get; set; }
    }
}
