CREATE TABLE [dbo].[AptitudeExamsEmployee] (
    [idAptitudeExamsEmployee] uniqueidentifier NOT NULL,
    [idAptitudeExam] uniqueidentifier NULL,
    [idEmployee] uniqueidentifier NULL,
    [exameDate] datetime NULL,
    [expirationDate] datetime NULL,
    [description] nvarchar(max) NULL,
    CONSTRAINT [PK_AptitudeExamsEmployee] PRIMARY KEY ([idAptitudeExamsEmployee])
);
