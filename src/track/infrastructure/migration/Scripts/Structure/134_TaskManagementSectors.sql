CREATE TABLE [dbo].[TaskManagementSectors] (
    [idTaskManagementSectors] uniqueidentifier NOT NULL,
    [idTaskManagement] uniqueidentifier NULL,
    [idSectors] uniqueidentifier NULL,
    [orderSectors] int NULL,
    [done] bit NULL,
    [isAvailable] bit NULL,
    CONSTRAINT [PK_TaskManagementSectors] PRIMARY KEY ([idTaskManagementSectors])
);
