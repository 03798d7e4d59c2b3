CREATE TABLE [dbo].[EmailTemplate] (
    [idEmailTemplate] uniqueidentifier NOT NULL,
    [name] nvarchar(max) NULL,
    [templateType] nvarchar(max) NULL,
    [subject] nvarchar(max) NULL,
    [bodyHtml] nvarchar(max) NULL,
    [isActive] bit NULL,
    [deletedAt] datetime NULL,
    CONSTRAINT [PK_EmailTemplate] PRIMARY KEY ([idEmailTemplate])
);
