-- The reference rows of the AppIdentifiers ids: the system employee (typeOfApproval 1 keeps it
-- out of the people tree) and user, the default schedule (a day off in month plans), the default
-- city (its holidays are national), the default card profile and identity document.
INSERT INTO [dbo].[Employees] ([idEmployees], [number], [name], [idDepartment], [city], [enable], [typeOfApproval])
VALUES ('a1d00000-0000-0000-0000-000000000057', 0, N'Sistema', 'a1d00000-0000-0000-0000-000000000036', 'a1d00000-0000-0000-0000-000000000033', 1, 1);
INSERT INTO [dbo].[Users] ([idUsers], [name], [username], [active], [idEmployees])
VALUES ('a1d00000-0000-0000-0000-000000000095', N'Administrador', N'admin', 1, 'a1d00000-0000-0000-0000-000000000057');
INSERT INTO [dbo].[Schedules] ([idSchedules], [name], [enabled], [abbreviation], [code], [availableToAllDepartments], [entryHour], [exitHour], [startEntryHour], [stopEntryHour], [startExitHour], [stopExitHour], [minWorkHours])
VALUES ('a1d00000-0000-0000-0000-000000000072', N'Folga', 1, N'F', N'F', 1, '2000-01-01', '2000-01-01', '2000-01-01', '2000-01-01', '2000-01-01', '2000-01-01', '2000-01-01');
INSERT INTO [dbo].[City] ([idCity], [name]) VALUES ('a1d00000-0000-0000-0000-000000000033', N'Nacional');
INSERT INTO [dbo].[CardProfile] ([idCardProfile], [unitPrice]) VALUES ('a1d00000-0000-0000-0000-000000000032', N'0');
INSERT INTO [dbo].[DocumentType] ([id], [name]) VALUES ('a1d00000-0000-0000-0000-000000000052', N'Cartão de Cidadão');
