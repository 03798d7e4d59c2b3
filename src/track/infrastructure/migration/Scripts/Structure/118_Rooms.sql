CREATE TABLE [dbo].[Rooms] (
    [idRooms] uniqueidentifier NOT NULL,
    [idSpaces] uniqueidentifier NULL,
    [name] nvarchar(max) NULL,
    [code] nvarchar(max) NULL,
    [active] bit NULL,
    [startDate] datetime NULL,
    [endDate] datetime NULL,
    [minDuration] int NULL,
    [maxDuration] int NULL,
    CONSTRAINT [PK_Rooms] PRIMARY KEY ([idRooms])
);
