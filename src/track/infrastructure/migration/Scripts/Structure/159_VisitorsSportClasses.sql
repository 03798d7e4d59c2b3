CREATE TABLE [dbo].[VisitorsSportClasses] (
    [idVisitorsSportClasses] uniqueidentifier NOT NULL,
    [idVisitors] uniqueidentifier NULL,
    [idSportClasses] uniqueidentifier NULL,
    [start] datetime NULL,
    [stop] datetime NULL,
    CONSTRAINT [PK_VisitorsSportClasses] PRIMARY KEY ([idVisitorsSportClasses])
);
