CREATE TABLE [dbo].[ManualSMS] (
    [idManualSMS] uniqueidentifier NOT NULL,
    [idEmployeesWhoSent] uniqueidentifier NULL,
    [idEmployeesWhoReceived] uniqueidentifier NULL,
    [number] nvarchar(max) NULL,
    [message] nvarchar(max) NULL,
    [dateSend] datetime NULL,
    [dateConfirmation] datetime NULL,
    [deletedAt] datetime NULL,
    CONSTRAINT [PK_ManualSMS] PRIMARY KEY ([idManualSMS])
);
