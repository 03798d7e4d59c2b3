CREATE TABLE [dbo].[CanteenMenuReservations] (
    [id] uniqueidentifier NOT NULL,
    [idCanteenMenuPlates] uniqueidentifier NULL,
    [idEmployees] uniqueidentifier NULL,
    [dateReservation] datetime NULL,
    [canceled] bit NULL,
    [checkIn] bit NULL,
    [dateCheckIn] datetime NULL,
    [createdAt] datetime NULL,
    CONSTRAINT [PK_CanteenMenuReservations] PRIMARY KEY ([id])
);
