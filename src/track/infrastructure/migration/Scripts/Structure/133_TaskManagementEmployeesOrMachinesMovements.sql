CREATE TABLE [dbo].[TaskManagementEmployeesOrMachinesMovements] (
    [idTaskManagementEmployeesOrMachinesMovements] uniqueidentifier NOT NULL,
    [idTaskManagement] uniqueidentifier NULL,
    [idEmployees] uniqueidentifier NULL,
    [idMachines] uniqueidentifier NULL,
    [idSectors] uniqueidentifier NULL,
    [idEmployeesThatStarted] uniqueidentifier NULL,
    [idEmployeesThatFinished] uniqueidentifier NULL,
    [startDate] datetime NULL,
    [endDate] datetime NULL,
    [done] bit NULL,
    [approved] bit NULL,
    [normalHours] datetime NULL,
    [extraHours] datetime NULL,
    [breakHours] datetime NULL,
    [driveHours] datetime NULL,
    [observations] nvarchar(max) NULL,
    CONSTRAINT [PK_TaskManagementEmployeesOrMachinesMovements] PRIMARY KEY ([idTaskManagementEmployeesOrMachinesMovements])
);
