CREATE TABLE [dbo].[EmployeesSalary] (
    [idEmployeesSalary] uniqueidentifier NOT NULL,
    [idSalaryType] uniqueidentifier NULL,
    [idEmployees] uniqueidentifier NULL,
    [date] datetime NULL,
    [value] decimal(18,4) NULL,
    CONSTRAINT [PK_EmployeesSalary] PRIMARY KEY ([idEmployeesSalary])
);
