CREATE TABLE [dbo].[Zones] (
    [idZones] uniqueidentifier NOT NULL,
    [name] nvarchar(max) NULL,
    [idEmployees] uniqueidentifier NULL,
    [active] bit NULL,
    [radius] nvarchar(max) NULL,
    [coordinates] nvarchar(max) NULL,
    [startHour] datetime NULL,
    [endHour] datetime NULL,
    CONSTRAINT [PK_Zones] PRIMARY KEY ([idZones])
);
