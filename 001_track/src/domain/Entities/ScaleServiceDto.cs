using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace track.domain.Entities
{
    [Table("ScalesServices")]
    public class ScaleServiceDto
    {
        [Key]
        public Guid Id_ScalesServices { get; set; }

        public string Name { get; set; }

        public string Code { get; set; }

        public DateTime? DeletedAt { get; set; }
    }
}
