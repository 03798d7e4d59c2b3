CREATE TABLE [dbo].[PerformanceSurveySubmission] (
    [idPerformanceSurveySubmission] uniqueidentifier NOT NULL,
    [idPerformanceSurvey] uniqueidentifier NULL,
    [idEmployeesEvaluator] uniqueidentifier NULL,
    [idEmployeesSubject] uniqueidentifier NULL,
    [submittedAt] datetime NULL,
    [status] int NULL,
    CONSTRAINT [PK_PerformanceSurveySubmission] PRIMARY KEY ([idPerformanceSurveySubmission])
);
