CREATE TABLE [dbo].[TaskManagement] (
    [idTaskManagement] uniqueidentifier NOT NULL,
    [idCostCenter] uniqueidentifier NULL,
    [code] nvarchar(max) NULL,
    [name] nvarchar(max) NULL,
    [idTaskManagementProfile] uniqueidentifier NULL,
    [idEmployees] uniqueidentifier NULL,
    [idParent] uniqueidentifier NULL,
    [codeAuxiliar] nvarchar(max) NULL,
    [nameDevice] nvarchar(max) NULL,
    [active] int NULL,
    [observations] nvarchar(max) NULL,
    [minNumberEmployees] int NULL,
    [maxNumberEmployees] int NULL,
    [updatedAt] datetime NULL,
    [deletedAt] datetime NULL,
    CONSTRAINT [PK_TaskManagement] PRIMARY KEY ([idTaskManagement])
);
