CREATE TABLE [dbo].[DevicesInbioConfiguration] (
    [idDevicesInbioConfiguration] uniqueidentifier NOT NULL,
    [idDevices] uniqueidentifier NULL,
    [doorNumber] nvarchar(max) NULL,
    [entryOrExit] int NULL,
    [isTimeDoor] int NULL,
    [isAccessDoor] int NULL,
    CONSTRAINT [PK_DevicesInbioConfiguration] PRIMARY KEY ([idDevicesInbioConfiguration])
);
