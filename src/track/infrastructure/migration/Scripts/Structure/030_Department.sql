CREATE TABLE [dbo].[Department] (
    [idDepartment] uniqueidentifier NOT NULL,
    [idFather] uniqueidentifier NULL,
    [name] nvarchar(max) NULL,
    [code] nvarchar(max) NULL,
    [description] nvarchar(max) NULL,
    [deletedAt] datetime NULL,
    CONSTRAINT [PK_Department] PRIMARY KEY ([idDepartment])
);
