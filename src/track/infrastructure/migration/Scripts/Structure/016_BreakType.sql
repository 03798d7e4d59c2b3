CREATE TABLE [dbo].[BreakType] (
    [idBreakType] uniqueidentifier NOT NULL,
    [name] nvarchar(max) NULL,
    [description] nvarchar(max) NULL,
    [defaultDuration] datetime NULL,
    CONSTRAINT [PK_BreakType] PRIMARY KEY ([idBreakType])
);
