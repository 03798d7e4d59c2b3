CREATE TABLE [dbo].[MovimentsDirection] (
    [idMovimentsDirection] uniqueidentifier NOT NULL,
    [name] nvarchar(max) NULL,
    CONSTRAINT [PK_MovimentsDirection] PRIMARY KEY ([idMovimentsDirection])
);
