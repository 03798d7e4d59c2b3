CREATE TABLE [dbo].[Users] (
    [idUsers] uniqueidentifier NOT NULL,
    [name] nvarchar(max) NULL,
    [username] nvarchar(max) NULL,
    [email] nvarchar(max) NULL,
    [password] nvarchar(max) NULL,
    [active] bit NULL,
    [idEmployees] uniqueidentifier NULL,
    CONSTRAINT [PK_Users] PRIMARY KEY ([idUsers])
);
