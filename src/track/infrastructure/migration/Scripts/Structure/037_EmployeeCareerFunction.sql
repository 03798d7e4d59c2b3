CREATE TABLE [dbo].[EmployeeCareerFunction] (
    [idEmployeeCareerFunction] uniqueidentifier NOT NULL,
    [idEmployee] uniqueidentifier NULL,
    [idCareerFunction] uniqueidentifier NULL,
    [startDate] datetime NULL,
    [endDate] datetime NULL,
    [isPromotion] bit NULL,
    CONSTRAINT [PK_EmployeeCareerFunction] PRIMARY KEY ([idEmployeeCareerFunction])
);
