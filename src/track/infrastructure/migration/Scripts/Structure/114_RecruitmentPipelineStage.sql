CREATE TABLE [dbo].[RecruitmentPipelineStage] (
    [idRecruitmentPipelineStage] uniqueidentifier NOT NULL,
    [name] nvarchar(max) NULL,
    [sortOrder] int NULL,
    [isDefault] bit NULL,
    CONSTRAINT [PK_RecruitmentPipelineStage] PRIMARY KEY ([idRecruitmentPipelineStage])
);
