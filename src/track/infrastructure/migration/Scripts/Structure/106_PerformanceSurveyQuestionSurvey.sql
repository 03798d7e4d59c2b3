CREATE TABLE [dbo].[PerformanceSurveyQuestionSurvey] (
    [idPerformanceSurveyQuestionSurvey] uniqueidentifier NOT NULL,
    [idPerformanceSurvey] uniqueidentifier NULL,
    [idPerformanceSurveyQuestion] uniqueidentifier NULL,
    [displayOrder] int NULL,
    [isRequired] bit NULL,
    CONSTRAINT [PK_PerformanceSurveyQuestionSurvey] PRIMARY KEY ([idPerformanceSurveyQuestionSurvey])
);
