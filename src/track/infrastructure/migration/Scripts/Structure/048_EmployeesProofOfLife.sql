CREATE TABLE [dbo].[EmployeesProofOfLife] (
    [id] uniqueidentifier NOT NULL,
    [idEmployees] uniqueidentifier NULL,
    [dateProofOfLife] datetime NULL,
    [dateNextProofOfLife] datetime NULL,
    [dateRealProofOfLife] datetime NULL,
    [notes] nvarchar(max) NULL,
    [valid] bit NULL,
    CONSTRAINT [PK_EmployeesProofOfLife] PRIMARY KEY ([id])
);
