CREATE TABLE [dbo].[Devices] (
    [idDevices] uniqueidentifier NOT NULL,
    [name] nvarchar(max) NULL,
    [code] nvarchar(max) NULL,
    [enable] bit NULL,
    [type] uniqueidentifier NULL,
    [isTimeDevice] bit NULL,
    [isAccessDevice] bit NULL,
    [useGroups] bit NULL,
    [timeAndAccessMovementDefinedInDevice] bit NULL,
    [idMovimentsDirection] uniqueidentifier NULL,
    [entryValue] float NULL,
    [deletedAt] datetime NULL,
    CONSTRAINT [PK_Devices] PRIMARY KEY ([idDevices])
);
