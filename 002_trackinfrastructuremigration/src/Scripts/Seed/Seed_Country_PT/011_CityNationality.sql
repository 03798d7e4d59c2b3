-- The default city (AppIdentifiers.idCity; its holidays apply to every employee) and nationality
-- (AppIdentifiers.idNationality) of new employees.
INSERT INTO [dbo].[City] ([idCity], [name]) VALUES ('a1d00000-0000-0000-0000-000000000033', N'Nacional');
INSERT INTO [dbo].[Nationality] ([idNationality], [name]) VALUES ('a1d00000-0000-0000-0000-000000000069', N'Portuguesa');
