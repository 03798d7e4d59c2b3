CREATE TABLE [dbo].[PerformanceSurvey] (
    [idPerformanceSurvey] uniqueidentifier NOT NULL,
    [name] nvarchar(max) NULL,
    [description] nvarchar(max) NULL,
    [isActive] bit NULL,
    [startDate] datetime NULL,
    [endDate] datetime NULL,
    [dueDate] datetime NULL,
    [status] int NULL,
    CONSTRAINT [PK_PerformanceSurvey] PRIMARY KEY ([idPerformanceSurvey])
);
