CREATE TABLE [dbo].[EmployeesWorkRegime] (
    [idEmployeesWorkRegime] uniqueidentifier NOT NULL,
    [idEmployee] uniqueidentifier NULL,
    [startDate] datetime NULL,
    [isActive] bit NULL,
    [presenceDaysPerWeek] int NULL,
    CONSTRAINT [PK_EmployeesWorkRegime] PRIMARY KEY ([idEmployeesWorkRegime])
);
