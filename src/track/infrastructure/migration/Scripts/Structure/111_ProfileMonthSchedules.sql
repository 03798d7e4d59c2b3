CREATE TABLE [dbo].[ProfileMonthSchedules] (
    [idProfileMonthSchedules] uniqueidentifier NOT NULL,
    [idProfile] uniqueidentifier NULL,
    [idMonthSchedules] uniqueidentifier NULL,
    [year] int NULL,
    [month] int NULL,
    CONSTRAINT [PK_ProfileMonthSchedules] PRIMARY KEY ([idProfileMonthSchedules])
);
