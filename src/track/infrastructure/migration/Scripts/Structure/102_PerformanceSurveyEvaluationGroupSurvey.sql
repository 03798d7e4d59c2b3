CREATE TABLE [dbo].[PerformanceSurveyEvaluationGroupSurvey] (
    [idPerformanceSurveyEvaluationGroupSurvey] uniqueidentifier NOT NULL,
    [idPerformanceSurveyEvaluationGroup] uniqueidentifier NULL,
    [idPerformanceSurvey] uniqueidentifier NULL,
    [percentage] int NULL,
    CONSTRAINT [PK_PerformanceSurveyEvaluationGroupSurvey] PRIMARY KEY ([idPerformanceSurveyEvaluationGroupSurvey])
);
