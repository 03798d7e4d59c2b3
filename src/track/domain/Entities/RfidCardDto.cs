using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace track.domain.Entities
{
    [Table("RfidCards")]
    public class RfidCardDto
    {
        [Key]
        public Guid IdRfidCards { get; set; }

        /// <summary>
        /// Kept as a string, so leading zeros survive.
        /// </summary>
        public string Number { get; set; }

        public bool Active { get; set; }
    }
}
