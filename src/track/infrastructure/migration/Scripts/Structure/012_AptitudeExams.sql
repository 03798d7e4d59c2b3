CREATE TABLE [dbo].[AptitudeExams] (
    [idAptitudeExams] uniqueidentifier NOT NULL,
    [name] nvarchar(max) NULL,
    CONSTRAINT [PK_AptitudeExams] PRIMARY KEY ([idAptitudeExams])
);
