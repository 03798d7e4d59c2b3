CREATE TABLE [dbo].[LeaveType] (
    [idLeaveType] uniqueidentifier NOT NULL,
    [name] nvarchar(max) NULL,
    [category] nvarchar(max) NULL,
    CONSTRAINT [PK_LeaveType] PRIMARY KEY ([idLeaveType])
);
