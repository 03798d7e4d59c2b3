CREATE TABLE [dbo].[ParkKioskTemplateLayouts] (
    [IdParkKioskTemplateLayouts] uniqueidentifier NOT NULL,
    [IdParkKioskTemplates] uniqueidentifier NULL,
    [Screen] nvarchar(max) NULL,
    [DocumentXml] nvarchar(max) NULL,
    [CreatedAt] datetime NULL,
    [UpdatedAt] datetime NULL,
    [DeletedAt] datetime NULL,
    CONSTRAINT [PK_ParkKioskTemplateLayouts] PRIMARY KEY ([IdParkKioskTemplateLayouts])
);
