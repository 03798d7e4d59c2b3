CREATE TABLE [dbo].[HoursPackage] (
    [idHoursPackage] uniqueidentifier NOT NULL,
    [idEmployee] uniqueidentifier NULL,
    [date] datetime NULL,
    [month] int NULL,
    [year] int NULL,
    [balance] real NULL,
    CONSTRAINT [PK_HoursPackage] PRIMARY KEY ([idHoursPackage])
);
