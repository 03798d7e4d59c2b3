CREATE TABLE [dbo].[DeviceEvents] (
    [id] uniqueidentifier NOT NULL,
    [idDevices] uniqueidentifier NULL,
    [eventTime] datetime NULL,
    [pin] nvarchar(max) NULL,
    [cardNo] nvarchar(max) NULL,
    [eventAddr] nvarchar(max) NULL,
    [doorId] nvarchar(max) NULL,
    [eventCode] nvarchar(max) NULL,
    [inOutStatus] nvarchar(max) NULL,
    [verifyType] nvarchar(max) NULL,
    [deviceRecordIndex] nvarchar(max) NULL,
    [source] nvarchar(max) NULL,
    [createdAt] datetime NULL,
    CONSTRAINT [PK_DeviceEvents] PRIMARY KEY ([id])
);
