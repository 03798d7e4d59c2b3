using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace track.domain.Entities
{
    [Table("CanteenMovements")]
    public class CanteenMovementDto
    {
        [Key]
        public Guid IdCanteenMovements { get; set; }

        public Guid IdEmployees { get; set; }

        public DateTime Date { get; set; }

        /// <summary>
        /// The movement kind is free text, and this type does not fix its allowed values.
        /// </summary>
        public string TypeMovement { get; set; }
    }
}
