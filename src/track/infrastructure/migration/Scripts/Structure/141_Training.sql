CREATE TABLE [dbo].[Training] (
    [idTraining] uniqueidentifier NOT NULL,
    [name] nvarchar(max) NULL,
    [dateTraining] datetime NULL,
    [description] nvarchar(max) NULL,
    [idEmployee] uniqueidentifier NULL,
    [idTrainingCourse] uniqueidentifier NULL,
    [numberOfHours] int NULL,
    [presence] bit NULL,
    [efficiency] bit NULL,
    [area] nvarchar(max) NULL,
    [entityName] nvarchar(max) NULL,
    CONSTRAINT [PK_Training] PRIMARY KEY ([idTraining])
);
