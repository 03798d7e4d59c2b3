using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace track.domain.Entities
{
    [Table("Parameters")]
    public class ParameterDto
    {
        [Key]
        public Guid IdParameters { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// Value and DefaultValue are both strings, so any typed parameter has to be parsed by its
        /// reader.
        /// </summary>
        public string Value { get; set; }

        public string DefaultValue { get; set; }

        public DateTime? CreatedAt { get; set; }

        public DateTime? UpdatedAt { get; set; }

        public DateTime? DeletedAt { get; set; }
    }
}
