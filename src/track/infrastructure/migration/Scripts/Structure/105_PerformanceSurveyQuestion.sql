CREATE TABLE [dbo].[PerformanceSurveyQuestion] (
    [idPerformanceSurveyQuestion] uniqueidentifier NOT NULL,
    [code] nvarchar(max) NULL,
    [questionText] nvarchar(max) NULL,
    [description] nvarchar(max) NULL,
    [questionType] int NULL,
    [isActive] bit NULL,
    CONSTRAINT [PK_PerformanceSurveyQuestion] PRIMARY KEY ([idPerformanceSurveyQuestion])
);
