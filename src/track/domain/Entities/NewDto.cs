using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace track.domain.Entities
{
    [Table("News")]
    public class NewDto
    {
        [Key]
        public Guid IdNews { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        /// <summary>
        /// Start and Stop are non-nullable, and nothing here requires Stop to fall after Start.
        /// </summary>
        public DateTime Start { get; set; }

        public DateTime Stop { get; set; }
    }
}
