CREATE TABLE [dbo].[ParkingTariffSteps] (
    [IdParkingTariffSteps] uniqueidentifier NOT NULL,
    [IdParkingTariffs] uniqueidentifier NULL,
    [IdParkingTariffTables] uniqueidentifier NULL,
    [FromMinutes] int NULL,
    [IntervalMinutes] int NULL,
    [Amount] decimal(18,4) NULL,
    [CreatedAt] datetime NULL,
    [UpdatedAt] datetime NULL,
    [DeletedAt] datetime NULL,
    CONSTRAINT [PK_ParkingTariffSteps] PRIMARY KEY ([IdParkingTariffSteps])
);
