CREATE TABLE [dbo].[CareerFunction] (
    [idCareerFunction] uniqueidentifier NOT NULL,
    [name] nvarchar(max) NULL,
    [code] nvarchar(max) NULL,
    [jobLevel] nvarchar(max) NULL,
    CONSTRAINT [PK_CareerFunction] PRIMARY KEY ([idCareerFunction])
);
