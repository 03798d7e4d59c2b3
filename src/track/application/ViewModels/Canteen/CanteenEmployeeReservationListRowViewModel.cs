using System;

namespace track.application.ViewModels.Canteen
{
    /// <summary>One canteen reservation of an employee, as the reservation reports list it.</summary>
    public class CanteenEmployeeReservationListRowViewModel
    {
        public int Number { get; set; }

        public string Name { get; set; }

        public DateTime DateReservation { get; set; }

        public DateTime CreatedAt { get; set; }

        public string Plates { get; set; }

        /// <summary>Null when the reservation was not checked in.</summary>
        public DateTime? DateCheckIn { get; set; }
    }
}
