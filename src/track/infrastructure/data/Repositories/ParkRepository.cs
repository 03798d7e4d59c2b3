/*
 * Reads parking-lot hardware configuration: the display panels and the sensor pairs attached to a
 * given lot. Both queries run parameterized SQL through the injected GenericRepository, skip
 * soft-deleted rows, and alias the lowercase columns onto the DTO property names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using track.application.Interfaces;
using track.domain.Entities;

namespace track.infrastructure.data.Repositories
{
    public class ParkRepository : IParkRepository
    {
        private readonly GenericRepository _repository;
        public ParkRepository(GenericRepository repository)
        {
            _repository = repository;
        }

        /// <summary>
        /// Returns every non-deleted panel row for the lot, or an empty list when none exist.
        /// </summary>
        public List<ParkingLotPanelDto> GetParkingLotPanels(Guid idParkingLots)
        {
            return _repository.QueryCustom<ParkingLotPanelDto>(@"
SELECT idParkingLotsPanels AS IdParkingLotsPanels, idDevices AS IdDevices, idRelay AS IdRelay,
       idParkingLots AS IdParkingLots, idParkingLotsStates AS IdParkingLotsStates, idPanels AS IdPanels,
       infoDisplay AS InfoDisplay, createdAt AS CreatedAt, updatedAt AS UpdatedAt, deletedAt AS DeletedAt
FROM ParkingLotsPanels
WHERE deletedAt IS NULL AND idParkingLots = @id", new { id = idParkingLots }).ToList();
        }

        /// <summary>
        /// Each row pairs two sensor ids with a direction, an interval and an occupation-counter
        /// flag; unordered, and an empty list when the lot has none.
        /// </summary>
        public List<ParkingLotSensorDto> GetParkingLotSensors(Guid idParkingLots)
        {
            return _repository.QueryCustom<ParkingLotSensorDto>(@"
SELECT idParkingLotSensors AS IdParkingLotSensors, idParkingLots AS IdParkingLots, idSensor1 AS IdSensor1, idSensor2 AS IdSensor2,
       idMovimentsDirection AS IdMovimentsDirection, sensorsInterval AS SensorsInterval, isOcupationCounter AS IsOcupationCounter,
       idDevice AS IdDevice, idDoor AS IdDoor, createdAt AS CreatedAt, updatedAt AS UpdatedAt, deletedAt AS DeletedAt
FROM ParkingLotSensors
WHERE deletedAt IS NULL AND idParkingLots = @id", new { id = idParkingLots }).ToList();
        }
    }
}
