CREATE TABLE [dbo].[CanteenPlates] (
    [id] uniqueidentifier NOT NULL,
    [idCanteenPlatesType] uniqueidentifier NULL,
    [name] nvarchar(max) NULL,
    [deletedAt] datetime NULL,
    CONSTRAINT [PK_CanteenPlates] PRIMARY KEY ([id])
);
