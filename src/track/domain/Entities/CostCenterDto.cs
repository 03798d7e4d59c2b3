using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace track.domain.Entities
{
    [Table("CostCenter")]
    public class CostCenterDto
    {
        [Key]
        public Guid IdCostCenter { get; set; }

        public string Name { get; set; }

        public string Code { get; set; }

        public string Description { get; set; }

        /// <summary>
        /// A null DeletedAt means no deletion time is stored.
        /// </summary>
        public DateTime? DeletedAt { get; set; }
    }
}
