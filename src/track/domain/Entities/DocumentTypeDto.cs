using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace track.domain.Entities
{
    [Table("DocumentType")]
    public class DocumentTypeDto
    {
        /// <summary>
        /// The key is named plain Id, not the IdTableName pattern used elsewhere.
        /// </summary>
        [Key]
        public Guid Id { get; set; }

        public string Name { get; set; }
    }
}
