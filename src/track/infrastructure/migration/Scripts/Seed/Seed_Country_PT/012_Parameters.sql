-- The integration parameters with their defaults (ParameterSettings).
INSERT INTO [dbo].[Parameters] ([idParameters], [name], [value], [defaultValue]) VALUES
    (NEWID(), N'UseHourPackage', NULL, N'0'),
    (NEWID(), N'IgnoreHolidays', NULL, N'0'),
    (NEWID(), N'IgnoreExtraHours', NULL, N'0'),
    (NEWID(), N'MinExtraHoursToExport', NULL, N'0'),
    (NEWID(), N'MealAllowanceValue', NULL, N'6.00');
