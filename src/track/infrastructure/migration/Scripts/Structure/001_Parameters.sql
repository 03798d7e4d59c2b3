CREATE TABLE [dbo].[Parameters] (
    [idParameters] uniqueidentifier NOT NULL,
    [name] nvarchar(max) NULL,
    [value] nvarchar(max) NULL,
    [defaultValue] nvarchar(max) NULL,
    [createdAt] datetime NULL,
    [updatedAt] datetime NULL,
    [deletedAt] datetime NULL,
    CONSTRAINT [PK_Parameters] PRIMARY KEY ([idParameters])
);
