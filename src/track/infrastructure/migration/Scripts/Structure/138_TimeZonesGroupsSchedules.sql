CREATE TABLE [dbo].[TimeZonesGroupsSchedules] (
    [idTimeZonesGroupsSchedules] uniqueidentifier NOT NULL,
    [idTimeZones] uniqueidentifier NULL,
    [idGroups] uniqueidentifier NULL,
    [idDevices] uniqueidentifier NULL,
    [startDate] datetime NULL,
    [endDate] datetime NULL,
    [doorsInBio] int NULL,
    [floorsInEc16] int NULL,
    [deletedAt] datetime NULL,
    CONSTRAINT [PK_TimeZonesGroupsSchedules] PRIMARY KEY ([idTimeZonesGroupsSchedules])
);
