CREATE TABLE [dbo].[Reasons] (
    [idReasons] uniqueidentifier NOT NULL,
    [name] nvarchar(max) NULL,
    [code] nvarchar(max) NULL,
    [abbreviation] nvarchar(max) NULL,
    [description] nvarchar(max) NULL,
    [backColor] nvarchar(max) NULL,
    [textColor] nvarchar(max) NULL,
    [discountFromSalary] bit NULL,
    [justifiedAbsences] bit NULL,
    [discountMealAllowance] bit NULL,
    [deletedAt] datetime NULL,
    CONSTRAINT [PK_Reasons] PRIMARY KEY ([idReasons])
);
