CREATE TABLE [dbo].[TypeExtraHours] (
    [idTypeExtraHours] uniqueidentifier NOT NULL,
    [code] nvarchar(max) NULL,
    [description] nvarchar(max) NULL,
    [factor] decimal(18,4) NULL,
    [isByPeriod] bit NULL,
    [startTime] datetime NULL,
    [endTime] datetime NULL,
    [deletedAt] datetime NULL,
    CONSTRAINT [PK_TypeExtraHours] PRIMARY KEY ([idTypeExtraHours])
);
