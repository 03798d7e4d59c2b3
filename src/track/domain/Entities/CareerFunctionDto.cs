using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace track.domain.Entities
{
    [Table("CareerFunction")]
    public class CareerFunctionDto
    {
        [Key]
        public Guid IdCareerFunction { get; set; }

        public string Name { get; set; }

        public string Code { get; set; }

        /// <summary>
        /// The job level is free text, not a number or a fixed set of values.
        /// </summary>
        public string JobLevel { get; set; }
    }
}
