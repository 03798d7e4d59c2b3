CREATE TABLE [dbo].[SportTeamClassesSportClasses] (
    [idSportTeamClassesSportClasses] uniqueidentifier NOT NULL,
    [idSportTeamClasses] uniqueidentifier NULL,
    [sun] uniqueidentifier NULL,
    [mon] uniqueidentifier NULL,
    [tue] uniqueidentifier NULL,
    [wed] uniqueidentifier NULL,
    [thu] uniqueidentifier NULL,
    [fri] uniqueidentifier NULL,
    [sat] uniqueidentifier NULL,
    CONSTRAINT [PK_SportTeamClassesSportClasses] PRIMARY KEY ([idSportTeamClassesSportClasses])
);
