CREATE TABLE [dbo].[ExpenseTypes] (
    [id] uniqueidentifier NOT NULL,
    [name] nvarchar(max) NULL,
    CONSTRAINT [PK_ExpenseTypes] PRIMARY KEY ([id])
);
