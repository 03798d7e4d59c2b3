CREATE TABLE [dbo].[City] (
    [idCity] uniqueidentifier NOT NULL,
    [name] nvarchar(max) NULL,
    [deletedAt] datetime NULL,
    CONSTRAINT [PK_City] PRIMARY KEY ([idCity])
);
