using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace track.domain.Entities
{
    [Table("VacationsType")]
    public class VacationTypeDto
    {
        [Key]
        public Guid IdVacationsType { get; set; }

        /// <summary>
        /// Decimal, so fractional values such as 0.5 fit.
        /// </summary>
        public decimal Days { get; set; }
    }
}
