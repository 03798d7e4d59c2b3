CREATE TABLE [dbo].[EmployeesPictures] (
    [idEmployeesPictures] uniqueidentifier NOT NULL,
    [idEmployee] uniqueidentifier NULL,
    [imageName] nvarchar(max) NULL,
    [imageBytes] varbinary(max) NULL,
    [deletedAt] datetime NULL,
    CONSTRAINT [PK_EmployeesPictures] PRIMARY KEY ([idEmployeesPictures])
);
