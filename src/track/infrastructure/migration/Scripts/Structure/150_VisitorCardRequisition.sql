CREATE TABLE [dbo].[VisitorCardRequisition] (
    [idVisitorCardRequisition] uniqueidentifier NOT NULL,
    [idVisitor] uniqueidentifier NULL,
    [cardNumber] nvarchar(max) NULL,
    [idCardProfile] uniqueidentifier NULL,
    [balance] nvarchar(max) NULL,
    [requisitionDate] datetime NULL,
    [expiringDate] datetime NULL,
    [updatedAt] datetime NULL,
    CONSTRAINT [PK_VisitorCardRequisition] PRIMARY KEY ([idVisitorCardRequisition])
);
