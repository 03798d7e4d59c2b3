CREATE TABLE [dbo].[AlertsSMS] (
    [idAlertsSMS] uniqueidentifier NOT NULL,
    [idEmployeesAlerts] uniqueidentifier NULL,
    [numberToSend] nvarchar(max) NULL,
    [messageToSend] nvarchar(max) NULL,
    [dateSend] datetime NULL,
    [createdAt] datetime NULL,
    [deletedAt] datetime NULL,
    CONSTRAINT [PK_AlertsSMS] PRIMARY KEY ([idAlertsSMS])
);
