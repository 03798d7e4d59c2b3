CREATE TABLE [dbo].[ParkKioskTemplateImages] (
    [IdParkKioskTemplateImages] uniqueidentifier NOT NULL,
    [IdParkKioskTemplates] uniqueidentifier NULL,
    [FileName] nvarchar(max) NULL,
    [ContentType] nvarchar(max) NULL,
    [ContentHash] nvarchar(max) NULL,
    [CreatedAt] datetime NULL,
    [UpdatedAt] datetime NULL,
    [DeletedAt] datetime NULL,
    CONSTRAINT [PK_ParkKioskTemplateImages] PRIMARY KEY ([IdParkKioskTemplateImages])
);
