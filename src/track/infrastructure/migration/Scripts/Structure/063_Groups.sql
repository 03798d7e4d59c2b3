CREATE TABLE [dbo].[Groups] (
    [idGroups] uniqueidentifier NOT NULL,
    [name] nvarchar(max) NULL,
    [code] nvarchar(max) NULL,
    [description] nvarchar(max) NULL,
    [enable] bit NULL,
    [idResp] uniqueidentifier NULL,
    CONSTRAINT [PK_Groups] PRIMARY KEY ([idGroups])
);
