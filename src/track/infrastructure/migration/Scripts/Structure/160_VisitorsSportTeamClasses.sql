CREATE TABLE [dbo].[VisitorsSportTeamClasses] (
    [idVisitorsSportTeamClasses] uniqueidentifier NOT NULL,
    [idVisitors] uniqueidentifier NULL,
    [idSportTeamClasses] uniqueidentifier NULL,
    [start] datetime NULL,
    [stop] datetime NULL,
    CONSTRAINT [PK_VisitorsSportTeamClasses] PRIMARY KEY ([idVisitorsSportTeamClasses])
);
