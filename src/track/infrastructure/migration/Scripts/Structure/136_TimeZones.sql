CREATE TABLE [dbo].[TimeZones] (
    [idTimeZones] uniqueidentifier NOT NULL,
    [name] nvarchar(max) NULL,
    CONSTRAINT [PK_TimeZones] PRIMARY KEY ([idTimeZones])
);
