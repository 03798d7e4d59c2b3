CREATE TABLE [dbo].[AuditLog] (
    [id] uniqueidentifier NOT NULL,
    [idEmployees] uniqueidentifier NULL,
    [app] nvarchar(max) NULL,
    [ipAddress] nvarchar(max) NULL,
    [tableName] nvarchar(max) NULL,
    [recordId] uniqueidentifier NULL,
    [action] nvarchar(max) NULL,
    [actionDate] datetime NULL,
    [oldValues] nvarchar(max) NULL,
    [newValues] nvarchar(max) NULL,
    [operationType] nvarchar(max) NULL,
    [operationResult] nvarchar(max) NULL,
    [pageName] nvarchar(max) NULL,
    [browser] nvarchar(max) NULL,
    [device] nvarchar(max) NULL,
    CONSTRAINT [PK_AuditLog] PRIMARY KEY ([id])
);
