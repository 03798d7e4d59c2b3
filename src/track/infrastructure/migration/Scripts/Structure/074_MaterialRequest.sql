CREATE TABLE [dbo].[MaterialRequest] (
    [idMaterialRequest] uniqueidentifier NOT NULL,
    [idEmployees] uniqueidentifier NULL,
    [idMaterialRequestOptions] uniqueidentifier NULL,
    [description] nvarchar(max) NULL,
    [status] int NULL,
    [size] nvarchar(max) NULL,
    [quantity] nvarchar(max) NULL,
    CONSTRAINT [PK_MaterialRequest] PRIMARY KEY ([idMaterialRequest])
);
