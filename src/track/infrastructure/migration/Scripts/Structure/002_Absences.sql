CREATE TABLE [dbo].[Absences] (
    [idAbsences] uniqueidentifier NOT NULL,
    [idEmployees] uniqueidentifier NULL,
    [startDate] datetime NULL,
    [endDate] datetime NULL,
    [dateOfProccess] datetime NULL,
    [numberDays] int NULL,
    [reason] uniqueidentifier NULL,
    [comments] nvarchar(max) NULL,
    [justify] nvarchar(max) NULL,
    [approved] bit NULL,
    [approvedBySuperior] bit NULL,
    [hours] int NULL,
    [minutes] int NULL,
    CONSTRAINT [PK_Absences] PRIMARY KEY ([idAbsences])
);
