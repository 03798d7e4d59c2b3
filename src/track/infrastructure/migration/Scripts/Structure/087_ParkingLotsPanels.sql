CREATE TABLE [dbo].[ParkingLotsPanels] (
    [idParkingLotsPanels] uniqueidentifier NOT NULL,
    [idDevices] uniqueidentifier NULL,
    [idRelay] uniqueidentifier NULL,
    [idParkingLots] uniqueidentifier NULL,
    [idParkingLotsStates] uniqueidentifier NULL,
    [idPanels] uniqueidentifier NULL,
    [infoDisplay] nvarchar(max) NULL,
    [createdAt] datetime NULL,
    [updatedAt] datetime NULL,
    [deletedAt] datetime NULL,
    CONSTRAINT [PK_ParkingLotsPanels] PRIMARY KEY ([idParkingLotsPanels])
);
