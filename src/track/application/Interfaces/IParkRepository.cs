using System;
using System.Collections.Generic;
using track.domain.Entities;

namespace track.application.Interfaces
{
    /// <summary>The panels and sensors of a parking lot.</summary>
    public interface IParkRepository
    {
        List<ParkingLotPanelDto> GetParkingLotPanels(Guid idParkingLots);

        List<ParkingLotSensorDto> GetParkingLotSensors(Guid idParkingLots);
    }
}
