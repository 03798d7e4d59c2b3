CREATE TABLE [dbo].[Holidays] (
    [idHolidays] uniqueidentifier NOT NULL,
    [day] int NULL,
    [month] int NULL,
    [year] int NULL,
    [fixed] bit NULL,
    [name] nvarchar(max) NULL,
    [description] nvarchar(max) NULL,
    [holidayCity] uniqueidentifier NULL,
    [halfDay] bit NULL,
    [createdAt] datetime NULL,
    [updatedAt] datetime NULL,
    [deletedAt] datetime NULL,
    CONSTRAINT [PK_Holidays] PRIMARY KEY ([idHolidays])
);
