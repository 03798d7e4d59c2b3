CREATE TABLE [dbo].[EmployeeProfile] (
    [idEmployeeProfile] uniqueidentifier NOT NULL,
    [idEmployee] uniqueidentifier NULL,
    [idProfile] uniqueidentifier NULL,
    [dataInit] datetime NULL,
    [dataEnd] datetime NULL,
    CONSTRAINT [PK_EmployeeProfile] PRIMARY KEY ([idEmployeeProfile])
);
