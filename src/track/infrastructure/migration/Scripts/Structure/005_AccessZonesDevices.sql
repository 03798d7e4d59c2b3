CREATE TABLE [dbo].[AccessZonesDevices] (
    [idAccessZonesDevices] uniqueidentifier NOT NULL,
    [idAccessZones] uniqueidentifier NULL,
    [idDevices] uniqueidentifier NULL,
    CONSTRAINT [PK_AccessZonesDevices] PRIMARY KEY ([idAccessZonesDevices])
);
