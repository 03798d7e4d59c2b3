CREATE TABLE [dbo].[EmployeesDataChanged] (
    [idEmployeesDataChanged] uniqueidentifier NOT NULL,
    [idEmployees] uniqueidentifier NULL,
    [name] nvarchar(max) NULL,
    [oldValue] nvarchar(max) NULL,
    [value] nvarchar(max) NULL,
    [approved] bit NULL,
    [idUsers] uniqueidentifier NULL,
    CONSTRAINT [PK_EmployeesDataChanged] PRIMARY KEY ([idEmployeesDataChanged])
);
