CREATE TABLE [dbo].[RecruitmentCandidate] (
    [idRecruitmentCandidate] uniqueidentifier NOT NULL,
    [idRecruitmentVacancy] uniqueidentifier NULL,
    [idRecruitmentPipelineStage] uniqueidentifier NULL,
    [candidateName] nvarchar(max) NULL,
    [email] nvarchar(max) NULL,
    [phone] nvarchar(max) NULL,
    [source] nvarchar(max) NULL,
    [notes] nvarchar(max) NULL,
    CONSTRAINT [PK_RecruitmentCandidate] PRIMARY KEY ([idRecruitmentCandidate])
);
