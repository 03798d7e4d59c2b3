CREATE TABLE [dbo].[CardProfile] (
    [idCardProfile] uniqueidentifier NOT NULL,
    [unitPrice] nvarchar(max) NULL,
    CONSTRAINT [PK_CardProfile] PRIMARY KEY ([idCardProfile])
);
