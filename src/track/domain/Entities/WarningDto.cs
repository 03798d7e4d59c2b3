using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace track.domain.Entities
{
    [Table("Warnings")]
    public class WarningDto
    {
        [Key]
        public Guid IdWarnings { get; set; }

        public Guid IdEmployees { get; set; }

        public string Title { get; set; }

        public string Description { get; set; }

        /// <summary>
        /// PublishDate and EntryDate are both required and are stored separately.
        /// </summary>
        public DateTime PublishDate { get; set; }

        public DateTime EntryDate { get; set; }

        public DateTime? DeletedAt { get; set; }
    }
}
