CREATE TABLE [dbo].[TimeZonesVisitorsSchedules] (
    [idTimeZonesVisitorsSchedules] uniqueidentifier NOT NULL,
    [idTimeZones] uniqueidentifier NULL,
    [idVisitors] uniqueidentifier NULL,
    [idDevices] uniqueidentifier NULL,
    [startDate] datetime NULL,
    [endDate] datetime NULL,
    [doorsInBio] int NULL,
    [floorsInEc16] int NULL,
    [createdAt] datetime NULL,
    [updatedAt] datetime NULL,
    [deletedAt] datetime NULL,
    CONSTRAINT [PK_TimeZonesVisitorsSchedules] PRIMARY KEY ([idTimeZonesVisitorsSchedules])
);
