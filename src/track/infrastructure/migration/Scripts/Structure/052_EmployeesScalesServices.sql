CREATE TABLE [dbo].[EmployeesScalesServices] (
    [idEmployeesScalesServices] uniqueidentifier NOT NULL,
    [idEmployees] uniqueidentifier NULL,
    [id_ScalesServices] uniqueidentifier NULL,
    [percentage] int NULL,
    [startDate] datetime NULL,
    [endDate] datetime NULL,
    CONSTRAINT [PK_EmployeesScalesServices] PRIMARY KEY ([idEmployeesScalesServices])
);
