CREATE TABLE [dbo].[Warnings] (
    [idWarnings] uniqueidentifier NOT NULL,
    [idEmployees] uniqueidentifier NULL,
    [title] nvarchar(max) NULL,
    [description] nvarchar(max) NULL,
    [publishDate] datetime NULL,
    [entryDate] datetime NULL,
    [deletedAt] datetime NULL,
    CONSTRAINT [PK_Warnings] PRIMARY KEY ([idWarnings])
);
