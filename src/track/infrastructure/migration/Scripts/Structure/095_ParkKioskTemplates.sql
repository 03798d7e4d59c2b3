CREATE TABLE [dbo].[ParkKioskTemplates] (
    [IdParkKioskTemplates] uniqueidentifier NOT NULL,
    [Name] nvarchar(max) NULL,
    [Active] bit NULL,
    [Revision] int NULL,
    [DocumentJson] nvarchar(max) NULL,
    [CreatedAt] datetime NULL,
    [UpdatedAt] datetime NULL,
    [DeletedAt] datetime NULL,
    CONSTRAINT [PK_ParkKioskTemplates] PRIMARY KEY ([IdParkKioskTemplates])
);
