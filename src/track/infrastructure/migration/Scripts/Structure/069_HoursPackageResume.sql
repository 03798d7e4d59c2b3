CREATE TABLE [dbo].[HoursPackageResume] (
    [idHoursPackageResume] uniqueidentifier NOT NULL,
    [idEmployee] uniqueidentifier NULL,
    [date] datetime NULL,
    [day] int NULL,
    [month] int NULL,
    [year] int NULL,
    [total] real NULL,
    [totalManual] real NULL,
    [approved] bit NULL,
    [manual] bit NULL,
    [justificationByEmployee] bit NULL,
    [notesByEmployee] nvarchar(max) NULL,
    CONSTRAINT [PK_HoursPackageResume] PRIMARY KEY ([idHoursPackageResume])
);
