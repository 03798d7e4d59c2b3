-- The vacation types (AppIdentifiers.idVacationsDay, idVacationsMorning, idVacationsAfternoon) and
-- the days each booked day counts for in the vacation resume.
INSERT INTO [dbo].[VacationsType] ([idVacationsType], [name], [days]) VALUES
    ('a1d00000-0000-0000-0000-000000000097', N'Dia completo', 1),
    ('a1d00000-0000-0000-0000-000000000098', N'Manhã', 0.5),
    ('a1d00000-0000-0000-0000-000000000096', N'Tarde', 0.5);
