CREATE TABLE [dbo].[SystemAuditType] (
    [idSystemAuditType] uniqueidentifier NOT NULL,
    [name] nvarchar(max) NULL,
    CONSTRAINT [PK_SystemAuditType] PRIMARY KEY ([idSystemAuditType])
);
