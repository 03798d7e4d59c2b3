-- The nationality (AppIdentifiers.idNationality) of new employees; the default city is a
-- reference row of 007_ReferenceRows.sql.
INSERT INTO [dbo].[Nationality] ([idNationality], [name]) VALUES ('a1d00000-0000-0000-0000-000000000069', N'Portuguesa');
