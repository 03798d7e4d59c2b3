CREATE TABLE [dbo].[GroupsEmployees] (
    [idGroupsEmployees] uniqueidentifier NOT NULL,
    [idGroups] uniqueidentifier NULL,
    [idEmployees] uniqueidentifier NULL,
    CONSTRAINT [PK_GroupsEmployees] PRIMARY KEY ([idGroupsEmployees])
);
