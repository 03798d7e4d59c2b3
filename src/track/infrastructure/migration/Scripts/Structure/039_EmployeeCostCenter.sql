CREATE TABLE [dbo].[EmployeeCostCenter] (
    [id] uniqueidentifier NOT NULL,
    [idEmployees] uniqueidentifier NULL,
    [idCostCenter] uniqueidentifier NULL,
    CONSTRAINT [PK_EmployeeCostCenter] PRIMARY KEY ([id])
);
