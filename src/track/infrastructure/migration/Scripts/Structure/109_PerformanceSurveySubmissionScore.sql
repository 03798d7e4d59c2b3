CREATE TABLE [dbo].[PerformanceSurveySubmissionScore] (
    [idPerformanceSurveySubmissionScore] uniqueidentifier NOT NULL,
    [idPerformanceSurveySubmission] uniqueidentifier NULL,
    [weightedAverage] decimal(18,4) NULL,
    [finalCategory] nvarchar(max) NULL,
    [calculatedAt] datetime NULL,
    CONSTRAINT [PK_PerformanceSurveySubmissionScore] PRIMARY KEY ([idPerformanceSurveySubmissionScore])
);
