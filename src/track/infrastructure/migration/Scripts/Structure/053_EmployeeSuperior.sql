CREATE TABLE [dbo].[EmployeeSuperior] (
    [idEmployeeSuperior] uniqueidentifier NOT NULL,
    [idEmployees] uniqueidentifier NULL,
    [idEmployeesSuperior] uniqueidentifier NULL,
    [level] int NULL,
    [typeOfLevel] nvarchar(max) NULL,
    CONSTRAINT [PK_EmployeeSuperior] PRIMARY KEY ([idEmployeeSuperior])
);
