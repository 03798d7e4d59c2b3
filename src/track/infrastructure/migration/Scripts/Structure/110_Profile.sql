CREATE TABLE [dbo].[Profile] (
    [idProfile] uniqueidentifier NOT NULL,
    [name] nvarchar(max) NULL,
    [enabled] bit NULL,
    [description] nvarchar(max) NULL,
    [code] nvarchar(max) NULL,
    [availableToAllDepartments] bit NULL,
    [deletedAt] datetime NULL,
    CONSTRAINT [PK_Profile] PRIMARY KEY ([idProfile])
);
