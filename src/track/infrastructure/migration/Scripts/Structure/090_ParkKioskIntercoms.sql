CREATE TABLE [dbo].[ParkKioskIntercoms] (
    [IdParkKioskIntercoms] uniqueidentifier NOT NULL,
    [IdParkKiosks] uniqueidentifier NULL,
    [LionKingDeviceId] nvarchar(max) NULL,
    [Active] bit NULL,
    [DeletedAt] datetime NULL,
    CONSTRAINT [PK_ParkKioskIntercoms] PRIMARY KEY ([IdParkKioskIntercoms])
);
