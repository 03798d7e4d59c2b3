CREATE TABLE [dbo].[EmployeeTrainingTarget] (
    [idEmployeeTrainingTarget] uniqueidentifier NOT NULL,
    [idEmployee] uniqueidentifier NULL,
    [year] int NULL,
    [requiredMinutes] int NULL,
    CONSTRAINT [PK_EmployeeTrainingTarget] PRIMARY KEY ([idEmployeeTrainingTarget])
);
