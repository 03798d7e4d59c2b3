CREATE TABLE [dbo].[Alerts] (
    [idAlerts] uniqueidentifier NOT NULL,
    [idAlertType] uniqueidentifier NULL,
    [name] nvarchar(max) NULL,
    [time] nvarchar(max) NULL,
    [date] datetime NULL,
    [active] int NULL,
    [deletedAt] datetime NULL,
    CONSTRAINT [PK_Alerts] PRIMARY KEY ([idAlerts])
);
