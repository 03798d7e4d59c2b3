CREATE TABLE [dbo].[Machines] (
    [idMachines] uniqueidentifier NOT NULL,
    [code] nvarchar(max) NULL,
    [name] nvarchar(max) NULL,
    [nameDevice] nvarchar(max) NULL,
    [active] int NULL,
    [card] nvarchar(max) NULL,
    [price] nvarchar(max) NULL,
    [updatedAt] datetime NULL,
    [deletedAt] datetime NULL,
    CONSTRAINT [PK_Machines] PRIMARY KEY ([idMachines])
);
