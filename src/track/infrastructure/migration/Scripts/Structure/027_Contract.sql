CREATE TABLE [dbo].[Contract] (
    [idContract] uniqueidentifier NOT NULL,
    [name] nvarchar(max) NULL,
    [contractType] nvarchar(max) NULL,
    CONSTRAINT [PK_Contract] PRIMARY KEY ([idContract])
);
