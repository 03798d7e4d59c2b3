-- The device types, door movement types, default door, directions and movement types of
-- AppIdentifiers that the access decisions use.
INSERT INTO [dbo].[DevicesType] ([idDevicesType], [name]) VALUES
('a1d00000-0000-0000-0000-000000000038', N'Terminal'),
('a1d00000-0000-0000-0000-000000000039', N'Suprema 2'),
('a1d00000-0000-0000-0000-000000000040', N'Suprema BioEntry'),
('a1d00000-0000-0000-0000-000000000041', N'Suprema BioEntry W'),
('a1d00000-0000-0000-0000-000000000042', N'Suprema BioLite'),
('a1d00000-0000-0000-0000-000000000043', N'Suprema BioStation'),
('a1d00000-0000-0000-0000-000000000044', N'Suprema BioStation 2'),
('a1d00000-0000-0000-0000-000000000045', N'Suprema D-Station'),
('a1d00000-0000-0000-0000-000000000046', N'Suprema FaceStation'),
('a1d00000-0000-0000-0000-000000000047', N'Suprema Xpass'),
('a1d00000-0000-0000-0000-000000000048', N'Suprema Xpass Slim'),
('a1d00000-0000-0000-0000-000000000049', N'Suprema X-Station'),
('a1d00000-0000-0000-0000-000000000050', N'ZK C3'),
('a1d00000-0000-0000-0000-000000000051', N'ZK InBio');

INSERT INTO [dbo].[DoorMovimentType] ([idDoorMovimentType], [name]) VALUES
('a1d00000-0000-0000-0000-000000000053', N'Entrada'),
('a1d00000-0000-0000-0000-000000000054', N'Entrada/Saída'),
('a1d00000-0000-0000-0000-000000000055', N'Saída');

INSERT INTO [dbo].[Doors] ([idDoors], [name]) VALUES
('a1d00000-0000-0000-0000-000000000056', N'Porta do terminal');

INSERT INTO [dbo].[MovimentsDirection] ([idMovimentsDirection], [name]) VALUES
('a1d00000-0000-0000-0000-000000000058', N'Entrada'),
('a1d00000-0000-0000-0000-000000000059', N'Entrada/Saída'),
('a1d00000-0000-0000-0000-000000000060', N'Saída');

INSERT INTO [dbo].[MovimentsType] ([idMovimentsType], [name]) VALUES
('a1d00000-0000-0000-0000-000000000061', N'Acesso negado'),
('a1d00000-0000-0000-0000-000000000062', N'Acesso permitido'),
('a1d00000-0000-0000-0000-000000000063', N'Entrada após pausa'),
('a1d00000-0000-0000-0000-000000000064', N'Entrada horas extra'),
('a1d00000-0000-0000-0000-000000000065', N'Entrada'),
('a1d00000-0000-0000-0000-000000000066', N'Saída horas extra'),
('a1d00000-0000-0000-0000-000000000067', N'Saída para pausa'),
('a1d00000-0000-0000-0000-000000000068', N'Saída');
