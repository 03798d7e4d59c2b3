CREATE TABLE [dbo].[ScalesServicesHolidays] (
    [idScalesServicesHolidays] uniqueidentifier NOT NULL,
    [idHolidays] uniqueidentifier NULL,
    CONSTRAINT [PK_ScalesServicesHolidays] PRIMARY KEY ([idScalesServicesHolidays])
);
