CREATE TABLE [dbo].[CanteenPlatesType] (
    [id] uniqueidentifier NOT NULL,
    [name] nvarchar(max) NULL,
    [deletedAt] datetime NULL,
    CONSTRAINT [PK_CanteenPlatesType] PRIMARY KEY ([id])
);
