CREATE TABLE [dbo].[VisitorsQrCode] (
    [idVisitorsQrCode] uniqueidentifier NOT NULL,
    [idVisitors] uniqueidentifier NULL,
    [qrCode] nvarchar(max) NULL,
    [deletedAt] datetime NULL,
    CONSTRAINT [PK_VisitorsQrCode] PRIMARY KEY ([idVisitorsQrCode])
);
