CREATE TABLE [dbo].[VisitorsSportAccessZones] (
    [idVisitorsSportAccessZones] uniqueidentifier NOT NULL,
    [idVisitors] uniqueidentifier NULL,
    [idAccessZones] uniqueidentifier NULL,
    [type] int NULL,
    [idType] uniqueidentifier NULL,
    [startDate] datetime NULL,
    [endDate] datetime NULL,
    [dailyEntries] int NULL,
    [weekEntries] int NULL,
    [monthEntries] int NULL,
    CONSTRAINT [PK_VisitorsSportAccessZones] PRIMARY KEY ([idVisitorsSportAccessZones])
);
