CREATE TABLE [dbo].[Skill] (
    [idSkill] uniqueidentifier NOT NULL,
    [name] nvarchar(max) NULL,
    CONSTRAINT [PK_Skill] PRIMARY KEY ([idSkill])
);
