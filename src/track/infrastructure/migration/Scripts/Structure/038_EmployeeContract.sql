CREATE TABLE [dbo].[EmployeeContract] (
    [idEmployeeContract] uniqueidentifier NOT NULL,
    [idEmployee] uniqueidentifier NULL,
    [idContract] uniqueidentifier NULL,
    [startDate] datetime NULL,
    [endDate] datetime NULL,
    CONSTRAINT [PK_EmployeeContract] PRIMARY KEY ([idEmployeeContract])
);
