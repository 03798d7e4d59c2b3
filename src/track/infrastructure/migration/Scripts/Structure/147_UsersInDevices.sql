CREATE TABLE [dbo].[UsersInDevices] (
    [id_UsersInDevices] uniqueidentifier NOT NULL,
    [id_Employees] uniqueidentifier NULL,
    [id_Device] uniqueidentifier NULL,
    CONSTRAINT [PK_UsersInDevices] PRIMARY KEY ([id_UsersInDevices])
);
