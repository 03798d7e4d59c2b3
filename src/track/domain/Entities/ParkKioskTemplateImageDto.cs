using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace track.domain.Entities
{
    [Table("ParkKioskTemplateImages")]
    public class ParkKioskTemplateImageDto
    {
        [Key]
        public Guid IdParkKioskTemplateImages { get; set; }

        public Guid IdParkKioskTemplates { get; set; }

        public string FileName { get; set; }

        public string ContentType { get; set; }

        /// <summary>
        /// ContentHash is a plain string; this class neither computes it nor checks it against the
        /// file content.
        /// </summary>
        public string ContentHash { get; set; }

        public DateTime? CreatedAt { get; set; }

        public DateTime? UpdatedAt { get; set; }

        public DateTime? DeletedAt { get; set; }
    }
}
