CREATE TABLE [dbo].[OnboardingWelcomePage] (
    [idOnboardingWelcomePage] uniqueidentifier NOT NULL,
    [name] nvarchar(max) NULL,
    [htmlContent] nvarchar(max) NULL,
    [isActive] bit NULL,
    [deletedAt] datetime NULL,
    CONSTRAINT [PK_OnboardingWelcomePage] PRIMARY KEY ([idOnboardingWelcomePage])
);
