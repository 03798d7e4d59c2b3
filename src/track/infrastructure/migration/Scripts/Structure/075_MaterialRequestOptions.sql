CREATE TABLE [dbo].[MaterialRequestOptions] (
    [id] uniqueidentifier NOT NULL,
    [name] nvarchar(max) NULL,
    [enable] bit NULL,
    CONSTRAINT [PK_MaterialRequestOptions] PRIMARY KEY ([id])
);
