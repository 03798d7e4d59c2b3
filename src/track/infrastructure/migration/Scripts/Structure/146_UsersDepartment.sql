CREATE TABLE [dbo].[UsersDepartment] (
    [idUsersDepartment] uniqueidentifier NOT NULL,
    [idUsers] uniqueidentifier NULL,
    [idDepartment] uniqueidentifier NULL,
    CONSTRAINT [PK_UsersDepartment] PRIMARY KEY ([idUsersDepartment])
);
