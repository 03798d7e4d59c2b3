CREATE TABLE [dbo].[ParkTickets] (
    [IdParkTickets] uniqueidentifier NOT NULL,
    [IdDevices] uniqueidentifier NULL,
    [IssuedAt] datetime NULL,
    [AlreadyEnter] int NULL,
    [AlreadyExit] int NULL,
    [PaidAt] datetime NULL,
    [AmountPaid] decimal(18,4) NULL,
    [NPedido] int NULL,
    [PosArticleCode] nvarchar(max) NULL,
    [IdParkingTariffs] uniqueidentifier NULL,
    [PaidDocumentId] nvarchar(max) NULL,
    [CreatedAt] datetime NULL,
    [UpdatedAt] datetime NULL,
    [DeletedAt] datetime NULL,
    CONSTRAINT [PK_ParkTickets] PRIMARY KEY ([IdParkTickets])
);
