using System;

namespace track.application.ViewModels.Parking
{
    /// <summary>An intercom's kiosk and the gate it opens.</summary>
    public class ParkKioskIntercomCallRow
    {
        public Guid IdParkKiosks { get; set; }

        public string KioskName { get; set; }

        /// <summary>
        /// Nullable, unlike IdDeviceOpen, so a row can lack a gate and still name a device to open.
        /// </summary>
        public Guid? IdGates { get; set; }

        public string LionKingDeviceId { get; set; }

        public Guid IdDeviceOpen { get; set; }

        public string RelayOpen { get; set; }

        public int OpenTime { get; set; }
    }
}
