using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace track.domain.Entities
{
    [Table("EmailTemplate")]
    public class EmailTemplateDto
    {
        [Key]
        public Guid IdEmailTemplate { get; set; }

        public string Name { get; set; }

        public string TemplateType { get; set; }

        public string Subject { get; set; }

        /// <summary>
        /// The body is HTML held as text, and nothing here escapes or checks it.
        /// </summary>
        public string BodyHtml { get; set; }

        public bool IsActive { get; set; }

        public DateTime? DeletedAt { get; set; }
    }
}
