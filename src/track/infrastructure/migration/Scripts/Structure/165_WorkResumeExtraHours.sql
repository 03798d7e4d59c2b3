CREATE TABLE [dbo].[WorkResumeExtraHours] (
    [idWorkResumeExtraHours] uniqueidentifier NOT NULL,
    [idWorkResume] uniqueidentifier NULL,
    [extraHours] datetime NULL,
    [extraHoursApproved] bit NULL,
    CONSTRAINT [PK_WorkResumeExtraHours] PRIMARY KEY ([idWorkResumeExtraHours])
);
