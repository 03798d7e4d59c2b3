CREATE TABLE [dbo].[VacationsResume] (
    [idVacationsResume] uniqueidentifier NOT NULL,
    [idEmployee] uniqueidentifier NULL,
    [year] int NULL,
    [total] int NULL,
    [used] int NULL,
    [older] int NULL,
    [olderFixed] bit NULL,
    [olderApproved] bit NULL,
    [notes] nvarchar(max) NULL,
    [deletedAt] datetime NULL,
    CONSTRAINT [PK_VacationsResume] PRIMARY KEY ([idVacationsResume])
);
