CREATE TABLE [dbo].[CanteenMovements] (
    [idCanteenMovements] uniqueidentifier NOT NULL,
    [idEmployees] uniqueidentifier NULL,
    [date] datetime NULL,
    [typeMovement] nvarchar(max) NULL,
    CONSTRAINT [PK_CanteenMovements] PRIMARY KEY ([idCanteenMovements])
);
