CREATE TABLE [dbo].[RecruitmentPlatformCredential] (
    [idRecruitmentPlatformCredential] uniqueidentifier NOT NULL,
    [clientId] nvarchar(max) NULL,
    [platformCode] nvarchar(max) NULL,
    [loginName] nvarchar(max) NULL,
    [secretProtected] nvarchar(max) NULL,
    [metadataJson] nvarchar(max) NULL,
    [isActive] bit NULL,
    CONSTRAINT [PK_RecruitmentPlatformCredential] PRIMARY KEY ([idRecruitmentPlatformCredential])
);
