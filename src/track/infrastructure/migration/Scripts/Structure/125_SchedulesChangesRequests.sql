CREATE TABLE [dbo].[SchedulesChangesRequests] (
    [id] uniqueidentifier NOT NULL,
    [idEmployeesRequest] uniqueidentifier NULL,
    [idEmployeesTarget1] uniqueidentifier NULL,
    [idEmployeesTarget2] uniqueidentifier NULL,
    [idSchedulesEmployee1] uniqueidentifier NULL,
    [idSchedulesEmployee2] uniqueidentifier NULL,
    [date] datetime NULL,
    [status] int NULL,
    [statusSuperior] int NULL,
    [createdAt] datetime NULL,
    CONSTRAINT [PK_SchedulesChangesRequests] PRIMARY KEY ([id])
);
