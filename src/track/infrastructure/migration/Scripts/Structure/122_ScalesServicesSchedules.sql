CREATE TABLE [dbo].[ScalesServicesSchedules] (
    [idScalesServicesSchedules] uniqueidentifier NOT NULL,
    [id_ScalesServices] uniqueidentifier NULL,
    [idSchedules] uniqueidentifier NULL,
    [seg] bit NULL,
    [ter] bit NULL,
    [qua] bit NULL,
    [qui] bit NULL,
    [sex] bit NULL,
    [numberOfEmpl] int NULL,
    CONSTRAINT [PK_ScalesServicesSchedules] PRIMARY KEY ([idScalesServicesSchedules])
);
