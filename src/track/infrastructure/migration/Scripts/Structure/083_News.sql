CREATE TABLE [dbo].[News] (
    [idNews] uniqueidentifier NOT NULL,
    [name] nvarchar(max) NULL,
    [description] nvarchar(max) NULL,
    [start] datetime NULL,
    [stop] datetime NULL,
    CONSTRAINT [PK_News] PRIMARY KEY ([idNews])
);
