-- The service user (AppIdentifiers.idUsers) the program works as; without an employee of its own,
-- its department is the root department.
INSERT INTO [dbo].[Users] ([idUsers], [name], [username], [active]) VALUES ('a1d00000-0000-0000-0000-000000000095', N'Serviço', N'service', 1);
