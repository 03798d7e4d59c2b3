CREATE TABLE [dbo].[VisitorsInDevices] (
    [idVisitorsInDevices] uniqueidentifier NOT NULL,
    [idVisitors] uniqueidentifier NULL,
    [idDevices] uniqueidentifier NULL,
    CONSTRAINT [PK_VisitorsInDevices] PRIMARY KEY ([idVisitorsInDevices])
);
