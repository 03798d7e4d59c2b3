CREATE TABLE [dbo].[AiSchedules] (
    [id] uniqueidentifier NOT NULL,
    [idEmployee] uniqueidentifier NULL,
    [idSchedule] uniqueidentifier NULL,
    [date] datetime NULL,
    [isManual] bit NULL,
    CONSTRAINT [PK_AiSchedules] PRIMARY KEY ([id])
);
