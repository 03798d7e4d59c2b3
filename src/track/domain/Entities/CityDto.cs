using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace track.domain.Entities
{
    [Table("City")]
    public class CityDto
    {
        [Key]
        public Guid IdCity { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// A null DeletedAt means no deletion time is stored, so the column allows NULL.
        /// </summary>
        public DateTime? DeletedAt { get; set; }
    }
}
