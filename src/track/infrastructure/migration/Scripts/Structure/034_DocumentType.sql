CREATE TABLE [dbo].[DocumentType] (
    [id] uniqueidentifier NOT NULL,
    [name] nvarchar(max) NULL,
    CONSTRAINT [PK_DocumentType] PRIMARY KEY ([id])
);
