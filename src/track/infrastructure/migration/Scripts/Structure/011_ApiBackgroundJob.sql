CREATE TABLE [dbo].[ApiBackgroundJob] (
    [idApiBackgroundJob] uniqueidentifier NOT NULL,
    [jobType] int NULL,
    [status] int NULL,
    [employeeIds] nvarchar(max) NULL,
    [startDate] datetime NULL,
    [endDate] datetime NULL,
    [error] nvarchar(2000) NULL,
    [startedAt] datetime NULL,
    [finishedAt] datetime NULL,
    [createdAt] datetime NULL,
    [updatedAt] datetime NULL,
    [deletedAt] datetime NULL,
    CONSTRAINT [PK_ApiBackgroundJob] PRIMARY KEY ([idApiBackgroundJob])
);
