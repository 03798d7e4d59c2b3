CREATE TABLE [dbo].[Alarm] (
    [idAlarm] uniqueidentifier NOT NULL,
    [name] nvarchar(max) NULL,
    [time] nvarchar(max) NULL,
    [date] datetime NULL,
    [active] int NULL,
    CONSTRAINT [PK_Alarm] PRIMARY KEY ([idAlarm])
);
