-- Demo mode (PortalDemoSeeder), off unless track.json's Portal:UseDemo turns it on.
INSERT INTO [dbo].[Parameters] ([idParameters], [name], [value], [defaultValue])
VALUES (NEWID(), N'PortalUseDemo', N'0', N'0');
