CREATE TABLE [dbo].[EmployeeSkill] (
    [idEmployeeSkill] uniqueidentifier NOT NULL,
    [idEmployee] uniqueidentifier NULL,
    [idSkill] uniqueidentifier NULL,
    [dateEnd] datetime NULL,
    CONSTRAINT [PK_EmployeeSkill] PRIMARY KEY ([idEmployeeSkill])
);
