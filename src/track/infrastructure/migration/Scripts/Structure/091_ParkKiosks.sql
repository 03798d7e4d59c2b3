CREATE TABLE [dbo].[ParkKiosks] (
    [IdParkKiosks] uniqueidentifier NOT NULL,
    [Name] nvarchar(max) NULL,
    [IdDevices] uniqueidentifier NULL,
    [IsEntry] bit NULL,
    [IdGates] uniqueidentifier NULL,
    [IdParkingTariffs] uniqueidentifier NULL,
    [PosArticleCode] nvarchar(max) NULL,
    [TicketTemplate] nvarchar(max) NULL,
    [Active] bit NULL,
    [CreatedAt] datetime NULL,
    [UpdatedAt] datetime NULL,
    [DeletedAt] datetime NULL,
    CONSTRAINT [PK_ParkKiosks] PRIMARY KEY ([IdParkKiosks])
);
