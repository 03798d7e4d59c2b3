CREATE TABLE [dbo].[RfidCards] (
    [idRfidCards] uniqueidentifier NOT NULL,
    [number] nvarchar(max) NULL,
    [active] bit NULL,
    CONSTRAINT [PK_RfidCards] PRIMARY KEY ([idRfidCards])
);
