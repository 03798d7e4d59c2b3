-- The settings of the general attendance report, with their defaults.
INSERT INTO [dbo].[Parameters] ([idParameters], [name], [value], [defaultValue])
VALUES
    ('a1d00009-0000-0000-0000-000000000001', N'AllDaysInReports', NULL, N'false'),
    ('a1d00009-0000-0000-0000-000000000002', N'ShowExpectedHoursInAllReportDays', NULL, N'false'),
    ('a1d00009-0000-0000-0000-000000000003', N'ShowAbsencesColor', NULL, N'true'),
    ('a1d00009-0000-0000-0000-000000000004', N'VacationsBackColor', NULL, N'LightGreen'),
    ('a1d00009-0000-0000-0000-000000000005', N'VacationsTextColor', NULL, N'Black'),
    ('a1d00009-0000-0000-0000-000000000006', N'HolidaysBackColor', NULL, N'LightBlue'),
    ('a1d00009-0000-0000-0000-000000000007', N'HolidaysTextColor', NULL, N'Black'),
    ('a1d00009-0000-0000-0000-000000000008', N'WeekendsBackColor', NULL, N'LightGray'),
    ('a1d00009-0000-0000-0000-000000000009', N'WeekendsTextColor', NULL, N'Black'),
    ('a1d00009-0000-0000-0000-000000000010', N'RoundExtraHours', NULL, N'false'),
    ('a1d00009-0000-0000-0000-000000000011', N'RoundExtraHoursUp', NULL, N'false'),
    ('a1d00009-0000-0000-0000-000000000012', N'MinTimeForExtraHours', NULL, N'15'),
    ('a1d00009-0000-0000-0000-000000000013', N'FullEffectiveHours', NULL, N'false'),
    ('a1d00009-0000-0000-0000-000000000014', N'DescriptionToAppearInDaysWithoutSchedule', NULL, N''),
    ('a1d00009-0000-0000-0000-000000000015', N'OnlyShowToRolesOnlyIsDataDaysWithErrors', NULL, N'false'),
    ('a1d00009-0000-0000-0000-000000000016', N'HourPackageMaxMonthPass', NULL, N'0'),
    ('a1d00009-0000-0000-0000-000000000017', N'HourPackageMaxQuarterPass', NULL, N'0'),
    ('a1d00009-0000-0000-0000-000000000018', N'HourPackageYearTransitionMinutes', NULL, N'0');
