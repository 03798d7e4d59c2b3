CREATE TABLE [dbo].[CostCenter] (
    [idCostCenter] uniqueidentifier NOT NULL,
    [name] nvarchar(max) NULL,
    [code] nvarchar(max) NULL,
    [description] nvarchar(max) NULL,
    [deletedAt] datetime NULL,
    CONSTRAINT [PK_CostCenter] PRIMARY KEY ([idCostCenter])
);
