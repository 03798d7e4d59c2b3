CREATE TABLE [dbo].[MovimentsVisitorsLogs] (
    [idMovimentsLogs] uniqueidentifier NOT NULL,
    [idVisitors] uniqueidentifier NULL,
    [date] datetime NULL,
    [day] int NULL,
    [month] int NULL,
    [year] int NULL,
    [accessMethod] int NULL,
    [idDevice] uniqueidentifier NULL,
    [idDoor] uniqueidentifier NULL,
    [idMovimentsDirection] uniqueidentifier NULL,
    [cardNumber] nvarchar(max) NULL,
    [createdAt] datetime NULL,
    CONSTRAINT [PK_MovimentsVisitorsLogs] PRIMARY KEY ([idMovimentsLogs])
);
