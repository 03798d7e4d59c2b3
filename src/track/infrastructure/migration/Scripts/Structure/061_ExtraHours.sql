CREATE TABLE [dbo].[ExtraHours] (
    [idExtraHours] uniqueidentifier NOT NULL,
    [idEmployees] uniqueidentifier NULL,
    [idTypeExtraHours] uniqueidentifier NULL,
    [date] datetime NULL,
    [dateOfProccess] datetime NULL,
    [quantity] decimal(18,4) NULL,
    [effectiveQuantity] decimal(18,4) NULL,
    [isManual] bit NULL,
    CONSTRAINT [PK_ExtraHours] PRIMARY KEY ([idExtraHours])
);
