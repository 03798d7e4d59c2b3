using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace track.domain.Entities
{
    [Table("TypeExtraHours")]
    public class TypeExtraHourDto
    {
        [Key]
        public Guid IdTypeExtraHours { get; set; }

        public string Code { get; set; }

        public string Description { get; set; }

        /// <summary>
        /// Decimal, so a value such as 1.25 is stored exactly.
        /// </summary>
        public decimal Factor { get; set; }

        public bool IsByPeriod { get; set; }

        /// <summary>
        /// StartTime and EndTime are full DateTime values, not TimeSpan.
        /// </summary>
        public DateTime StartTime { get; set; }

        public DateTime EndTime { get; set; }

        public DateTime? DeletedAt { get; set; }
    }
}
