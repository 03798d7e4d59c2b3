CREATE TABLE [dbo].[AccessZones] (
    [idAccessZones] uniqueidentifier NOT NULL,
    [name] nvarchar(max) NULL,
    [code] nvarchar(max) NULL,
    [description] nvarchar(max) NULL,
    [enable] bit NULL,
    [maxCapacity] int NULL,
    CONSTRAINT [PK_AccessZones] PRIMARY KEY ([idAccessZones])
);
