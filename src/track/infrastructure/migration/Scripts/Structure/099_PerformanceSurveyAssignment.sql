CREATE TABLE [dbo].[PerformanceSurveyAssignment] (
    [idPerformanceSurveyAssignment] uniqueidentifier NOT NULL,
    [idPerformanceSurvey] uniqueidentifier NULL,
    [idEmployeesEvaluator] uniqueidentifier NULL,
    [idEmployeesSubject] uniqueidentifier NULL,
    [assignmentKind] int NULL,
    [status] int NULL,
    [periodStart] datetime NULL,
    [periodEnd] datetime NULL,
    [idPerformanceSurveySubmission] uniqueidentifier NULL,
    CONSTRAINT [PK_PerformanceSurveyAssignment] PRIMARY KEY ([idPerformanceSurveyAssignment])
);
