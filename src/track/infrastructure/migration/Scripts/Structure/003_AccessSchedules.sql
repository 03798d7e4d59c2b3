CREATE TABLE [dbo].[AccessSchedules] (
    [idAccessSchedules] uniqueidentifier NOT NULL,
    [name] nvarchar(max) NULL,
    [start] datetime NULL,
    [stop] datetime NULL,
    [deletedAt] datetime NULL,
    CONSTRAINT [PK_AccessSchedules] PRIMARY KEY ([idAccessSchedules])
);
