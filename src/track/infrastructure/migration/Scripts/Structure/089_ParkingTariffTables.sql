CREATE TABLE [dbo].[ParkingTariffTables] (
    [IdParkingTariffTables] uniqueidentifier NOT NULL,
    [IdParkingTariffs] uniqueidentifier NULL,
    [Name] nvarchar(max) NULL,
    [Weekdays] nvarchar(max) NULL,
    [ValidFromMonth] int NULL,
    [ValidFromDay] int NULL,
    [ValidToMonth] int NULL,
    [ValidToDay] int NULL,
    [TimeFromMinutes] int NULL,
    [TimeToMinutes] int NULL,
    [HolidayOnly] bit NULL,
    [CreatedAt] datetime NULL,
    [UpdatedAt] datetime NULL,
    [DeletedAt] datetime NULL,
    CONSTRAINT [PK_ParkingTariffTables] PRIMARY KEY ([IdParkingTariffTables])
);
