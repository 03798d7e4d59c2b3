using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace track.domain.Entities
{
    [Table("Contract")]
    public class ContractDto
    {
        [Key]
        public Guid IdContract { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// The contract type is free text, not a Guid link.
        /// </summary>
        public string ContractType { get; set; }
    }
}
