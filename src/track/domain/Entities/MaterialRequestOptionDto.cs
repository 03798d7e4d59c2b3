using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace track.domain.Entities
{
    [Table("MaterialRequestOptions")]
    public class MaterialRequestOptionDto
    {
        /// <summary>
        /// The key is named Id, which the Id convention would also find.
        /// </summary>
        [Key]
        public Guid Id { get; set; }

        public string Name { get; set; }

        public bool Enable { get; set; }
    }
}
