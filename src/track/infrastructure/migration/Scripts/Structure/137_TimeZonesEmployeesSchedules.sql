CREATE TABLE [dbo].[TimeZonesEmployeesSchedules] (
    [idTimeZonesEmployeesSchedules] uniqueidentifier NOT NULL,
    [idTimeZones] uniqueidentifier NULL,
    [idEmployees] uniqueidentifier NULL,
    [idDevices] uniqueidentifier NULL,
    [startDate] datetime NULL,
    [endDate] datetime NULL,
    [doorsInBio] int NULL,
    [floorsInEc16] int NULL,
    [createdAt] datetime NULL,
    [updatedAt] datetime NULL,
    [deletedAt] datetime NULL,
    CONSTRAINT [PK_TimeZonesEmployeesSchedules] PRIMARY KEY ([idTimeZonesEmployeesSchedules])
);
