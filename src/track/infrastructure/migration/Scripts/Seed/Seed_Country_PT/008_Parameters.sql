-- The access decisions' settings (ParameterSettings) with their defaults.
INSERT INTO [dbo].[Parameters] ([idParameters], [name], [value], [defaultValue], [createdAt]) VALUES
(NEWID(), N'TimeBetweenMovs', NULL, N'1', GETDATE()),
(NEWID(), N'AntiPassbackEmployees', NULL, N'0', GETDATE()),
(NEWID(), N'AntiPassbackReset', NULL, N'0', GETDATE()),
(NEWID(), N'AntiPassbackTime', NULL, N'00:00', GETDATE()),
(NEWID(), N'TimeToAllowVisitorAccessMovements', NULL, N'0', GETDATE()),
(NEWID(), N'AutomaticAnalyseMovs', NULL, N'0', GETDATE()),
(NEWID(), N'DoNotDiscountInSameSchedule', NULL, N'0', GETDATE());
