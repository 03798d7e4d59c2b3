CREATE TABLE [dbo].[EmployeesAlerts] (
    [idEmployeesAlerts] uniqueidentifier NOT NULL,
    [idAlerts] uniqueidentifier NULL,
    [idEmployees] uniqueidentifier NULL,
    [lastProcess] datetime NULL,
    [deletedAt] datetime NULL,
    CONSTRAINT [PK_EmployeesAlerts] PRIMARY KEY ([idEmployeesAlerts])
);
