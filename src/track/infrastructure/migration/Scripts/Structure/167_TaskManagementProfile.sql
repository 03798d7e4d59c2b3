CREATE TABLE [dbo].[TaskManagementProfile] (
    [idTaskManagementProfile] uniqueidentifier NOT NULL,
    [name] nvarchar(max) NULL,
    CONSTRAINT [PK_TaskManagementProfile] PRIMARY KEY ([idTaskManagementProfile])
);
