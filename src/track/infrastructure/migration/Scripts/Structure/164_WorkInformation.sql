CREATE TABLE [dbo].[WorkInformation] (
    [idWorkInformation] uniqueidentifier NOT NULL,
    [name] nvarchar(max) NULL,
    CONSTRAINT [PK_WorkInformation] PRIMARY KEY ([idWorkInformation])
);
