CREATE TABLE [dbo].[VisitorsDoors] (
    [idVisitorsDoors] uniqueidentifier NOT NULL,
    [idVisitors] uniqueidentifier NULL,
    [idDoor] uniqueidentifier NULL,
    CONSTRAINT [PK_VisitorsDoors] PRIMARY KEY ([idVisitorsDoors])
);
