CREATE TABLE [dbo].[SchedulesChanges] (
    [idSchedulesChange] uniqueidentifier NOT NULL,
    [idEmployee] uniqueidentifier NULL,
    [date] datetime NULL,
    [day] int NULL,
    [month] int NULL,
    [year] int NULL,
    [idScheduleBefore] uniqueidentifier NULL,
    [idScheduleAfter] uniqueidentifier NULL,
    [comments] nvarchar(max) NULL,
    [status] int NULL,
    CONSTRAINT [PK_SchedulesChanges] PRIMARY KEY ([idSchedulesChange])
);
