CREATE TABLE [dbo].[TemperatureRecord] (
    [idTemperatureRecord] uniqueidentifier NOT NULL,
    [idEmployees] uniqueidentifier NULL,
    [idDevices] uniqueidentifier NULL,
    [date] datetime NULL,
    [number] int NULL,
    [mask] int NULL,
    [temperature] float NULL,
    CONSTRAINT [PK_TemperatureRecord] PRIMARY KEY ([idTemperatureRecord])
);
