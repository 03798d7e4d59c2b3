CREATE TABLE [dbo].[CloudService] (
    [idCloudService] uniqueidentifier NOT NULL,
    [idCloudServiceType] uniqueidentifier NULL,
    [name] nvarchar(max) NULL,
    [time] nvarchar(max) NULL,
    [date] datetime NULL,
    [active] int NULL,
    [daysToRepeat] nvarchar(max) NULL,
    CONSTRAINT [PK_CloudService] PRIMARY KEY ([idCloudService])
);
