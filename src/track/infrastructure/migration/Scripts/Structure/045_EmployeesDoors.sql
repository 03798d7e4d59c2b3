CREATE TABLE [dbo].[EmployeesDoors] (
    [idEmployeesDoors] uniqueidentifier NOT NULL,
    [idEmployees] uniqueidentifier NULL,
    [idDoor] uniqueidentifier NULL,
    CONSTRAINT [PK_EmployeesDoors] PRIMARY KEY ([idEmployeesDoors])
);
