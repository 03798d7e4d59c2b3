CREATE TABLE [dbo].[EmployeeVacations] (
    [idEmployeeVacations] uniqueidentifier NOT NULL,
    [idVacations] uniqueidentifier NULL,
    CONSTRAINT [PK_EmployeeVacations] PRIMARY KEY ([idEmployeeVacations])
);
