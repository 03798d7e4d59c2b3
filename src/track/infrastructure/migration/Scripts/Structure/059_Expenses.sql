CREATE TABLE [dbo].[Expenses] (
    [id] uniqueidentifier NOT NULL,
    [idEmployees] uniqueidentifier NULL,
    [idExpenseTypes] uniqueidentifier NULL,
    [description] nvarchar(max) NULL,
    [requestedValue] decimal(18,4) NULL,
    [approvedValue] decimal(18,4) NULL,
    [status] int NULL,
    [paid] bit NULL,
    [requestDate] datetime NULL,
    [expectedPaymentDate] datetime NULL,
    CONSTRAINT [PK_Expenses] PRIMARY KEY ([id])
);
