CREATE TABLE [dbo].[TruckStation] (
    [idTruckStation] uniqueidentifier NOT NULL,
    [idEmployee] uniqueidentifier NULL,
    [year] int NULL,
    [month] int NULL,
    [quantity] int NULL,
    [weekdayMinutesConsumed] int NULL,
    [saturdayMinutesConsumed] int NULL,
    [idCreatedByEmployee] uniqueidentifier NULL,
    CONSTRAINT [PK_TruckStation] PRIMARY KEY ([idTruckStation])
);
