CREATE TABLE [dbo].[CanteenMenuPlates] (
    [id] uniqueidentifier NOT NULL,
    [idCanteenMenu] uniqueidentifier NULL,
    [idCanteenPlates] uniqueidentifier NULL,
    [date] datetime NULL,
    [submenuNumber] int NULL,
    [deletedAt] datetime NULL,
    CONSTRAINT [PK_CanteenMenuPlates] PRIMARY KEY ([id])
);
