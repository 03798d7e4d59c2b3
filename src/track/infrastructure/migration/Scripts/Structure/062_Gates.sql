CREATE TABLE [dbo].[Gates] (
    [idGates] uniqueidentifier NOT NULL,
    [name] nvarchar(max) NULL,
    [idDeviceOpen] uniqueidentifier NULL,
    [relayOpen] nvarchar(max) NULL,
    [openTime] int NULL,
    [deletedAt] datetime NULL,
    CONSTRAINT [PK_Gates] PRIMARY KEY ([idGates])
);
