CREATE TABLE [dbo].[MovimentsType] (
    [idMovimentsType] uniqueidentifier NOT NULL,
    [name] nvarchar(max) NULL,
    CONSTRAINT [PK_MovimentsType] PRIMARY KEY ([idMovimentsType])
);
