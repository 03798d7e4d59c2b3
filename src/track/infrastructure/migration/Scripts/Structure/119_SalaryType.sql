CREATE TABLE [dbo].[SalaryType] (
    [idSalaryType] uniqueidentifier NOT NULL,
    [name] nvarchar(max) NULL,
    CONSTRAINT [PK_SalaryType] PRIMARY KEY ([idSalaryType])
);
