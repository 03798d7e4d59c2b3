CREATE TABLE [dbo].[Benefit] (
    [idBenefit] uniqueidentifier NOT NULL,
    [name] nvarchar(max) NULL,
    [isActive] bit NULL,
    CONSTRAINT [PK_Benefit] PRIMARY KEY ([idBenefit])
);
