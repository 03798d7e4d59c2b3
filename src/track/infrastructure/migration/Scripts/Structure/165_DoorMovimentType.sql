CREATE TABLE [dbo].[DoorMovimentType] (
    [idDoorMovimentType] uniqueidentifier NOT NULL,
    [name] nvarchar(max) NULL,
    CONSTRAINT [PK_DoorMovimentType] PRIMARY KEY ([idDoorMovimentType])
);
