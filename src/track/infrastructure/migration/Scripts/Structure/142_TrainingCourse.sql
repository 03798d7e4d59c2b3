CREATE TABLE [dbo].[TrainingCourse] (
    [idTrainingCourse] uniqueidentifier NOT NULL,
    [name] nvarchar(max) NULL,
    [description] nvarchar(max) NULL,
    [area] nvarchar(max) NULL,
    [isMandatory] bit NULL,
    [defaultMinutes] int NULL,
    [referencePeriod] nvarchar(max) NULL,
    [initiative] nvarchar(max) NULL,
    [schedule] nvarchar(max) NULL,
    [deliveryType] int NULL,
    CONSTRAINT [PK_TrainingCourse] PRIMARY KEY ([idTrainingCourse])
);
