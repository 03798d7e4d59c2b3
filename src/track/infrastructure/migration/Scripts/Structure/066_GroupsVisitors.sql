CREATE TABLE [dbo].[GroupsVisitors] (
    [idGroupsVisitors] uniqueidentifier NOT NULL,
    [idGroups] uniqueidentifier NULL,
    [idVisitors] uniqueidentifier NULL,
    CONSTRAINT [PK_GroupsVisitors] PRIMARY KEY ([idGroupsVisitors])
);
