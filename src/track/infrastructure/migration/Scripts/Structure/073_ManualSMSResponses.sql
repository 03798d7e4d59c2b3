CREATE TABLE [dbo].[ManualSMSResponses] (
    [idManualSMSResponses] uniqueidentifier NOT NULL,
    [idManualSMS] uniqueidentifier NULL,
    [number] nvarchar(max) NULL,
    [message] nvarchar(max) NULL,
    [dateReceived] datetime NULL,
    CONSTRAINT [PK_ManualSMSResponses] PRIMARY KEY ([idManualSMSResponses])
);
