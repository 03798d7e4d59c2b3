CREATE TABLE [dbo].[CountPeople] (
    [idCountPeople] uniqueidentifier NOT NULL,
    [idDevices] uniqueidentifier NULL,
    [registerDate] datetime NULL,
    [entryValue] int NULL,
    [exitValue] int NULL,
    [typeRegister] int NULL,
    CONSTRAINT [PK_CountPeople] PRIMARY KEY ([idCountPeople])
);
