CREATE TABLE [dbo].[ParkingLotSensors] (
    [idParkingLotSensors] uniqueidentifier NOT NULL,
    [idParkingLots] uniqueidentifier NULL,
    [idSensor1] uniqueidentifier NULL,
    [idSensor2] uniqueidentifier NULL,
    [idMovimentsDirection] uniqueidentifier NULL,
    [sensorsInterval] int NULL,
    [isOcupationCounter] bit NULL,
    [idDevice] uniqueidentifier NULL,
    [idDoor] uniqueidentifier NULL,
    [createdAt] datetime NULL,
    [updatedAt] datetime NULL,
    [deletedAt] datetime NULL,
    CONSTRAINT [PK_ParkingLotSensors] PRIMARY KEY ([idParkingLotSensors])
);
