using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace track.domain.Entities
{
    [Table("Reasons")]
    public class ReasonDto
    {
        [Key]
        public Guid IdReasons { get; set; }

        public string Name { get; set; }

        public string Code { get; set; }

        public DateTime? DeletedAt { get; set; }
    }
}
