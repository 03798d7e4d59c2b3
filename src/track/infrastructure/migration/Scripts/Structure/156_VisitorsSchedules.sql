CREATE TABLE [dbo].[VisitorsSchedules] (
    [idVisitorsSchedules] uniqueidentifier NOT NULL,
    [idVisitors] uniqueidentifier NULL,
    [visitorNumber] int NULL,
    [date] datetime NULL,
    [initHour] datetime NULL,
    [endHour] datetime NULL,
    [deletedAt] datetime NULL,
    CONSTRAINT [PK_VisitorsSchedules] PRIMARY KEY ([idVisitorsSchedules])
);
