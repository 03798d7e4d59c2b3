CREATE TABLE [dbo].[AlertsEmail] (
    [idAlertsEmail] uniqueidentifier NOT NULL,
    [idEmployeesAlerts] uniqueidentifier NULL,
    [emailsToSend] nvarchar(max) NULL,
    [subjecToSend] nvarchar(max) NULL,
    [bodyToSend] nvarchar(max) NULL,
    [attachPath] nvarchar(max) NULL,
    [dateSend] datetime NULL,
    [createdAt] datetime NULL,
    [updatedAt] datetime NULL,
    [deletedAt] datetime NULL,
    CONSTRAINT [PK_AlertsEmail] PRIMARY KEY ([idAlertsEmail])
);
