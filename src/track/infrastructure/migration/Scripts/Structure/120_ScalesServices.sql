CREATE TABLE [dbo].[ScalesServices] (
    [id_ScalesServices] uniqueidentifier NOT NULL,
    [name] nvarchar(max) NULL,
    [code] nvarchar(max) NULL,
    [id_Father] uniqueidentifier NULL,
    [description] nvarchar(max) NULL,
    [abbreviation] nvarchar(max) NULL,
    [minEmpQuant] int NULL,
    [maxEmpQuant] int NULL,
    [idDepartment] uniqueidentifier NULL,
    [startDate] datetime NULL,
    [endDate] datetime NULL,
    [numberOfHoursPerWorkingDay] int NULL,
    [servType] nvarchar(max) NULL,
    [deletedAt] datetime NULL,
    CONSTRAINT [PK_ScalesServices] PRIMARY KEY ([id_ScalesServices])
);
