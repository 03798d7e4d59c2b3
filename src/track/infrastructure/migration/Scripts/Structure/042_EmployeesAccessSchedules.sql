CREATE TABLE [dbo].[EmployeesAccessSchedules] (
    [idEmployeesAccessSchedules] uniqueidentifier NOT NULL,
    [idAccessSchedules] uniqueidentifier NULL,
    [idEmployees] uniqueidentifier NULL,
    [day] int NULL,
    [month] int NULL,
    [year] int NULL,
    [enable] bit NULL,
    [deletedAt] datetime NULL,
    CONSTRAINT [PK_EmployeesAccessSchedules] PRIMARY KEY ([idEmployeesAccessSchedules])
);
