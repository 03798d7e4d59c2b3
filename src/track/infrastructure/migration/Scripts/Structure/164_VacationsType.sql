CREATE TABLE [dbo].[VacationsType] (
    [idVacationsType] uniqueidentifier NOT NULL,
    [name] nvarchar(max) NULL,
    [days] decimal(4, 2) NULL,
    CONSTRAINT [PK_VacationsType] PRIMARY KEY ([idVacationsType])
);
