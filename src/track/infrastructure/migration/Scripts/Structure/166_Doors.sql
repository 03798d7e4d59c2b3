CREATE TABLE [dbo].[Doors] (
    [idDoors] uniqueidentifier NOT NULL,
    [name] nvarchar(max) NULL,
    CONSTRAINT [PK_Doors] PRIMARY KEY ([idDoors])
);
