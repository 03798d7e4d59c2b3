CREATE TABLE [dbo].[SportClasses] (
    [idSportClasses] uniqueidentifier NOT NULL,
    [name] nvarchar(max) NULL,
    [enable] bit NULL,
    [daysWeek] nvarchar(max) NULL,
    [start] datetime NULL,
    [stop] datetime NULL,
    [idAccessZones] uniqueidentifier NULL,
    CONSTRAINT [PK_SportClasses] PRIMARY KEY ([idSportClasses])
);
