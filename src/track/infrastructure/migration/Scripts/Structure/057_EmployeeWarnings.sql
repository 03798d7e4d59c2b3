CREATE TABLE [dbo].[EmployeeWarnings] (
    [idEmployeeWarnings] uniqueidentifier NOT NULL,
    [idWarnings] uniqueidentifier NULL,
    [idEmployees] uniqueidentifier NULL,
    [deletedAt] datetime NULL,
    CONSTRAINT [PK_EmployeeWarnings] PRIMARY KEY ([idEmployeeWarnings])
);
