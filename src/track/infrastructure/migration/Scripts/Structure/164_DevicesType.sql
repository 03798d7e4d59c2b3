CREATE TABLE [dbo].[DevicesType] (
    [idDevicesType] uniqueidentifier NOT NULL,
    [name] nvarchar(max) NULL,
    CONSTRAINT [PK_DevicesType] PRIMARY KEY ([idDevicesType])
);
