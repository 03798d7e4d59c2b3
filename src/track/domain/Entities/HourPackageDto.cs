using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace track.domain.Entities
{
    [Table("HoursPackage")]
    public class HourPackageDto
    {
        [Key]
        public Guid IdHoursPackage { get; set; }

        public Guid IdEmployee { get; set; }

        public DateTime Date { get; set; }

        public int Month { get; set; }

        public int Year { get; set; }

        /// <summary>
        /// Balance is a float, not a decimal, so stored values are binary approximations.
        /// </summary>
        public float Balance { get; set; }
    }
}
