CREATE TABLE [dbo].[Vacations] (
    [idVacations] uniqueidentifier NOT NULL,
    [idEmployees] uniqueidentifier NULL,
    [startDate] datetime NULL,
    [endDate] datetime NULL,
    [dateOfProccess] datetime NULL,
    [numberDays] int NULL,
    [observations] nvarchar(max) NULL,
    [old] bit NULL,
    [approved] bit NULL,
    [approvedByAdmin] bit NULL,
    [approvedBySuperior] bit NULL,
    [typeVacation] uniqueidentifier NULL,
    [idVacationsType] uniqueidentifier NULL,
    CONSTRAINT [PK_Vacations] PRIMARY KEY ([idVacations])
);
