CREATE TABLE [dbo].[VisitorsSport] (
    [idVisitorsSport] uniqueidentifier NOT NULL,
    [idVisitors] uniqueidentifier NULL,
    [daillyEntries] int NULL,
    [weekEntries] int NULL,
    [startDate] datetime NULL,
    [endDate] datetime NULL,
    CONSTRAINT [PK_VisitorsSport] PRIMARY KEY ([idVisitorsSport])
);
