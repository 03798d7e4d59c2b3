CREATE TABLE [dbo].[ParkingLots] (
    [idParkingLots] uniqueidentifier NOT NULL,
    [name] nvarchar(max) NULL,
    [description] nvarchar(max) NULL,
    [maxCapacity] int NULL,
    [actualOcupation] int NULL,
    [active] bit NULL,
    CONSTRAINT [PK_ParkingLots] PRIMARY KEY ([idParkingLots])
);
