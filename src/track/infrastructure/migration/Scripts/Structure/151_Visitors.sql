CREATE TABLE [dbo].[Visitors] (
    [idVisitors] uniqueidentifier NOT NULL,
    [number] int NULL,
    [name] nvarchar(max) NULL,
    [active] bit NULL,
    [allowAcess] bit NULL,
    [allowNegativeBalance] bit NULL,
    [master] int NULL,
    [idCardProfile] uniqueidentifier NULL,
    [idVisitorCardRequisition] uniqueidentifier NULL,
    [idDocuments] uniqueidentifier NULL,
    [idUsers] uniqueidentifier NULL,
    [companyDecrypt] nvarchar(max) NULL,
    [observationsDecrypt] nvarchar(max) NULL,
    [deletedAt] datetime NULL,
    CONSTRAINT [PK_Visitors] PRIMARY KEY ([idVisitors])
);
