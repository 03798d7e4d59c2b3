CREATE TABLE [dbo].[EmployeeAbsences] (
    [idEmployeeAbsences] uniqueidentifier NOT NULL,
    [idAbsences] uniqueidentifier NULL,
    CONSTRAINT [PK_EmployeeAbsences] PRIMARY KEY ([idEmployeeAbsences])
);
