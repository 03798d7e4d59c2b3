using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace track.domain.Entities
{
    [Table("Machines")]
    public class MachineDto
    {
        [Key]
        public Guid IdMachines { get; set; }

        public string Code { get; set; }

        public string Name { get; set; }

        public string NameDevice { get; set; }

        /// <summary>
        /// Active is an int rather than a bool like the Active flags elsewhere, so any integer can
        /// be stored.
        /// </summary>
        public int Active { get; set; }

        public string Card { get; set; }

        public string Price { get; set; }

        public DateTime? UpdatedAt { get; set; }

        public DateTime? DeletedAt { get; set; }
    }
}
