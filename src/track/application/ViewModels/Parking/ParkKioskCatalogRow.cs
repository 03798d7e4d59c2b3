using System;

namespace track.application.ViewModels.Parking
{
    /// <summary>An active kiosk with its gate's name ('' when it has none).</summary>
    public class ParkKioskCatalogRow
    {
        public Guid IdParkKiosks { get; set; }

        public string Name { get; set; }

        public bool IsEntry { get; set; }

        public string GateName { get; set; }
    }
}
