CREATE TABLE [dbo].[PerformanceSurveyEvaluationGroupEmployeeScore] (
    [idPerformanceSurveyEvaluationGroupEmployeeScore] uniqueidentifier NOT NULL,
    [idPerformanceSurveyEvaluationGroup] uniqueidentifier NULL,
    [idEmployeesSubject] uniqueidentifier NULL,
    [weightedAverage] decimal(18,4) NULL,
    [calculatedAt] datetime NULL,
    CONSTRAINT [PK_PerformanceSurveyEvaluationGroupEmployeeScore] PRIMARY KEY ([idPerformanceSurveyEvaluationGroupEmployeeScore])
);
