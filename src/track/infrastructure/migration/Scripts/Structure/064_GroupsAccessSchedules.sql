CREATE TABLE [dbo].[GroupsAccessSchedules] (
    [idGroupsAccessSchedules] uniqueidentifier NOT NULL,
    [idGroups] uniqueidentifier NULL,
    [idAccessSchedules] uniqueidentifier NULL,
    [idTimeZones] uniqueidentifier NULL,
    [date] datetime NULL,
    [day] int NULL,
    [month] int NULL,
    [year] int NULL,
    [enable] bit NULL,
    [deletedAt] datetime NULL,
    CONSTRAINT [PK_GroupsAccessSchedules] PRIMARY KEY ([idGroupsAccessSchedules])
);
