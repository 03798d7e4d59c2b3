CREATE TABLE [dbo].[PerformanceSurveyEvaluationGroup] (
    [idPerformanceSurveyEvaluationGroup] uniqueidentifier NOT NULL,
    [name] nvarchar(max) NULL,
    [description] nvarchar(max) NULL,
    [isActive] bit NULL,
    CONSTRAINT [PK_PerformanceSurveyEvaluationGroup] PRIMARY KEY ([idPerformanceSurveyEvaluationGroup])
);
