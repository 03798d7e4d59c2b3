CREATE TABLE [dbo].[Spaces] (
    [idSpaces] uniqueidentifier NOT NULL,
    [name] nvarchar(max) NULL,
    [code] nvarchar(max) NULL,
    [active] bit NULL,
    [startDate] datetime NULL,
    [endDate] datetime NULL,
    [minDuration] int NULL,
    [maxDuration] int NULL,
    CONSTRAINT [PK_Spaces] PRIMARY KEY ([idSpaces])
);
