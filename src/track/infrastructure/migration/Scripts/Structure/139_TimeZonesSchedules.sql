CREATE TABLE [dbo].[TimeZonesSchedules] (
    [idTimeZonesSchedules] uniqueidentifier NOT NULL,
    [idTimeZones] uniqueidentifier NULL,
    [sun] uniqueidentifier NULL,
    [mon] uniqueidentifier NULL,
    [tue] uniqueidentifier NULL,
    [wed] uniqueidentifier NULL,
    [thu] uniqueidentifier NULL,
    [fri] uniqueidentifier NULL,
    [sat] uniqueidentifier NULL,
    [hol] uniqueidentifier NULL,
    [createdAt] datetime NULL,
    [updatedAt] datetime NULL,
    [deletedAt] datetime NULL,
    CONSTRAINT [PK_TimeZonesSchedules] PRIMARY KEY ([idTimeZonesSchedules])
);
