CREATE TABLE [dbo].[ParkKioskTemplateKiosks] (
    [IdParkKioskTemplateKiosks] uniqueidentifier NOT NULL,
    [IdParkKioskTemplates] uniqueidentifier NULL,
    [IdParkKiosks] uniqueidentifier NULL,
    [DeletedAt] datetime NULL,
    CONSTRAINT [PK_ParkKioskTemplateKiosks] PRIMARY KEY ([IdParkKioskTemplateKiosks])
);
