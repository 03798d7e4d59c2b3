CREATE TABLE [dbo].[EmployeesQRCode] (
    [idEmployeesQRCode] uniqueidentifier NOT NULL,
    [idEmployees] uniqueidentifier NULL,
    [imageName] nvarchar(max) NULL,
    [deletedAt] datetime NULL,
    CONSTRAINT [PK_EmployeesQRCode] PRIMARY KEY ([idEmployeesQRCode])
);
