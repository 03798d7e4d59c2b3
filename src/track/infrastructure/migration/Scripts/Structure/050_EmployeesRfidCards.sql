CREATE TABLE [dbo].[EmployeesRfidCards] (
    [idEmployeesRfidCards] uniqueidentifier NOT NULL,
    [idEmployees] uniqueidentifier NULL,
    [idRfidCards] uniqueidentifier NULL,
    CONSTRAINT [PK_EmployeesRfidCards] PRIMARY KEY ([idEmployeesRfidCards])
);
