using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace track.domain.Entities
{
    [Table("ExtraHours")]
    public class ExtraHourDto
    {
        /// <summary>
        /// Marked as key explicitly, since IdExtraHours matches neither the Id nor the
        /// ExtraHourDtoId naming convention.
        /// </summary>
        [Key]
        public Guid IdExtraHours { get; set; }

        public Guid IdEmployees { get; set; }

        public Guid IdTypeExtraHours { get; set; }

        public DateTime Date { get; set; }

        public DateTime DateOfProccess { get; set; }

        public decimal Quantity { get; set; }

        public decimal EffectiveQuantity { get; set; }

        public bool IsManual { get; set; }
    }
}
