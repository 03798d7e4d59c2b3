CREATE TABLE [dbo].[MovimentsLogs] (
    [idMovimentsLogs] uniqueidentifier NOT NULL,
    [idEmployee] uniqueidentifier NULL,
    [date] datetime NULL,
    [day] int NULL,
    [month] int NULL,
    [year] int NULL,
    [accessMethod] int NULL,
    [idDevice] uniqueidentifier NULL,
    [idDoor] uniqueidentifier NULL,
    [idMovimentsDirection] uniqueidentifier NULL,
    [createdAt] datetime NULL,
    CONSTRAINT [PK_MovimentsLogs] PRIMARY KEY ([idMovimentsLogs])
);
