CREATE TABLE [dbo].[PerformanceSurveyEvaluationType] (
    [idPerformanceSurveyEvaluationType] uniqueidentifier NOT NULL,
    [name] nvarchar(max) NULL,
    CONSTRAINT [PK_PerformanceSurveyEvaluationType] PRIMARY KEY ([idPerformanceSurveyEvaluationType])
);
