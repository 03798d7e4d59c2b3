using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace track.domain.Entities
{
    [Table("ParkKioskTemplateLayouts")]
    public class ParkKioskTemplateLayoutDto
    {
        [Key]
        public Guid IdParkKioskTemplateLayouts { get; set; }

        public Guid IdParkKioskTemplates { get; set; }

        /// <summary>
        /// Screen is free text, and nothing here stops two layouts of one template from sharing the
        /// same Screen.
        /// </summary>
        public string Screen { get; set; }

        public string DocumentXml { get; set; }

        public DateTime? CreatedAt { get; set; }

        public DateTime? UpdatedAt { get; set; }

        public DateTime? DeletedAt { get; set; }
    }
}
