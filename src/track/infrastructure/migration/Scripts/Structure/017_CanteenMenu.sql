CREATE TABLE [dbo].[CanteenMenu] (
    [id] uniqueidentifier NOT NULL,
    [name] nvarchar(max) NULL,
    [allowSelectIndividualPlates] bit NULL,
    [startTime] datetime NULL,
    [endTime] datetime NULL,
    [deletedAt] datetime NULL,
    CONSTRAINT [PK_CanteenMenu] PRIMARY KEY ([id])
);
