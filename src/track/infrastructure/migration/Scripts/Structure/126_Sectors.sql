CREATE TABLE [dbo].[Sectors] (
    [idSectors] uniqueidentifier NOT NULL,
    [number] int NULL,
    [name] nvarchar(max) NULL,
    [active] bit NULL,
    [lastSector] bit NULL,
    [codeEticadata] nvarchar(max) NULL,
    [updatedAt] datetime NULL,
    [deletedAt] datetime NULL,
    CONSTRAINT [PK_Sectors] PRIMARY KEY ([idSectors])
);
