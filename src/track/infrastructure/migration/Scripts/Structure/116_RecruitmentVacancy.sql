CREATE TABLE [dbo].[RecruitmentVacancy] (
    [idRecruitmentVacancy] uniqueidentifier NOT NULL,
    [jobTitle] nvarchar(max) NULL,
    [idDepartment] uniqueidentifier NULL,
    [status] int NULL,
    [language] nvarchar(max) NULL,
    [salaryRange] nvarchar(max) NULL,
    [tone] nvarchar(max) NULL,
    [companyContext] nvarchar(max) NULL,
    [companyDescription] nvarchar(max) NULL,
    CONSTRAINT [PK_RecruitmentVacancy] PRIMARY KEY ([idRecruitmentVacancy])
);
