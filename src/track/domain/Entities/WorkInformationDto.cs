using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace track.domain.Entities
{
    /// <summary>
    /// Lookup row with only a key and a name.
    /// </summary>
    [Table("WorkInformation")]
    public class WorkInformationDto
    {
        [Key]
        public Guid IdWorkInformation { get; set; }

        public string Name { get; set; }
    }
}
