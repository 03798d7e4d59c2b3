using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace track.domain.Entities
{
    [Table("CanteenMenuReservations")]
    public class CanteenMenuReservationDto
    {
        [Key]
        public Guid Id { get; set; }

        public Guid IdCanteenMenuPlates { get; set; }

        public Guid IdEmployees { get; set; }

        public DateTime DateReservation { get; set; }

        public bool Canceled { get; set; }

        public bool CheckIn { get; set; }

        /// <summary>
        /// This field is non-nullable, so it holds a value even without a check-in; an unset value
        /// is DateTime.MinValue.
        /// </summary>
        public DateTime DateCheckIn { get; set; }

        public DateTime? CreatedAt { get; set; }
    }
}
