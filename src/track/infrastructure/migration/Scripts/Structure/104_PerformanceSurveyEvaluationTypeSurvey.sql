CREATE TABLE [dbo].[PerformanceSurveyEvaluationTypeSurvey] (
    [idPerformanceSurveyEvaluationTypeSurvey] uniqueidentifier NOT NULL,
    [idPerformanceSurvey] uniqueidentifier NULL,
    [idPerformanceSurveyEvaluationType] uniqueidentifier NULL,
    [percentage] int NULL,
    CONSTRAINT [PK_PerformanceSurveyEvaluationTypeSurvey] PRIMARY KEY ([idPerformanceSurveyEvaluationTypeSurvey])
);
