CREATE TABLE [dbo].[Exceptions] (
    [idException] uniqueidentifier NOT NULL,
    [idMoviment] uniqueidentifier NULL,
    CONSTRAINT [PK_Exceptions] PRIMARY KEY ([idException])
);
