CREATE TABLE [dbo].[SportClassesEntries] (
    [idSportClassesEntries] uniqueidentifier NOT NULL,
    [idSportClasses] uniqueidentifier NULL,
    [idVisitors] uniqueidentifier NULL,
    [dateClass] datetime NULL,
    [createdAt] datetime NULL,
    CONSTRAINT [PK_SportClassesEntries] PRIMARY KEY ([idSportClassesEntries])
);
