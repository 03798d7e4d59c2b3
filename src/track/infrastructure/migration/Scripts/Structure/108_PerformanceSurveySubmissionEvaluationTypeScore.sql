CREATE TABLE [dbo].[PerformanceSurveySubmissionEvaluationTypeScore] (
    [idPerformanceSurveySubmissionEvaluationTypeScore] uniqueidentifier NOT NULL,
    [idPerformanceSurveySubmission] uniqueidentifier NULL,
    [idPerformanceSurveyEvaluationType] uniqueidentifier NULL,
    [averageScore] decimal(18,4) NULL,
    CONSTRAINT [PK_PerformanceSurveySubmissionEvaluationTypeScore] PRIMARY KEY ([idPerformanceSurveySubmissionEvaluationTypeScore])
);
