CREATE TABLE [dbo].[Nationality] (
    [idNationality] uniqueidentifier NOT NULL,
    [name] nvarchar(max) NULL,
    CONSTRAINT [PK_Nationality] PRIMARY KEY ([idNationality])
);
