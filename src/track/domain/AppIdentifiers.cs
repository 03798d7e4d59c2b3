using System;

namespace track.domain
{
    /// <summary>
    /// Fixed ids of the reference rows that the code relies on (types, directions, defaults). The
    /// seed scripts insert the rows with these ids.
    /// </summary>
    public static class AppIdentifiers
    {
        /// <summary>
        /// Guid cannot be a const, so these are static readonly fields built once, when the class
        /// is first touched. A malformed string in any of them throws during type initialization.
        /// After that, every read of any member fails with a TypeInitializationException, not just
        /// the read of the bad one.
        /// </summary>
        public static readonly Guid idAlertsTypeApproveAbences = new Guid("a1d00000-0000-0000-0000-000000000001");
        public static readonly Guid idAlertsTypeApproveMoviments = new Guid("a1d00000-0000-0000-0000-000000000002");
        public static readonly Guid idAlertsTypeApproveVacations = new Guid("a1d00000-0000-0000-0000-000000000003");
        public static readonly Guid idAlertsTypeConsecutiveFaults = new Guid("a1d00000-0000-0000-0000-000000000004");
        public static readonly Guid idAlertsTypeConsecutivesLates = new Guid("a1d00000-0000-0000-0000-000000000005");
        public static readonly Guid idAlertsTypeExpensesApprovedRejected = new Guid("a1d00000-0000-0000-0000-000000000006");
        public static readonly Guid idAlertsTypeExpensesPaid = new Guid("a1d00000-0000-0000-0000-000000000007");
        public static readonly Guid idAlertsTypeExpensesRequest = new Guid("a1d00000-0000-0000-0000-000000000008");
        public static readonly Guid idAlertsTypeFixedScheduleFailure = new Guid("a1d00000-0000-0000-0000-000000000009");
        /// <summary>
        /// The last group is hexadecimal even though it is written with decimal-looking digits. So
        /// 000000000010 is 0x10, sixteen, not ten, and it is seven above the 0x09 before it.
        /// Because only the digits 0 to 9 are used, text order and numeric order still agree.
        /// </summary>
        public static readonly Guid idAlertsTypeImmediateLate = new Guid("a1d00000-0000-0000-0000-000000000010");
        public static readonly Guid idAlertsTypeImmediateMovimentFailure = new Guid("a1d00000-0000-0000-0000-000000000011");
        public static readonly Guid idAlertsTypeImmediateWhenMissingMovementsOnSchedule = new Guid("a1d00000-0000-0000-0000-000000000012");
        public static readonly Guid idAlertsTypeImmediateWhenMovementsOutsideSchedule = new Guid("a1d00000-0000-0000-0000-000000000013");
        public static readonly Guid idAlertsTypeLate = new Guid("a1d00000-0000-0000-0000-000000000014");
        public static readonly Guid idAlertsTypeLateLimite = new Guid("a1d00000-0000-0000-0000-000000000015");
        public static readonly Guid idAlertsTypeMarkAbsences = new Guid("a1d00000-0000-0000-0000-000000000016");
        public static readonly Guid idAlertsTypeMarkMoviments = new Guid("a1d00000-0000-0000-0000-000000000017");
        public static readonly Guid idAlertsTypeMarkVacations = new Guid("a1d00000-0000-0000-0000-000000000018");
        public static readonly Guid idAlertsTypeMonthFaults = new Guid("a1d00000-0000-0000-0000-000000000019");
        public static readonly Guid idAlertsTypeMonthLate = new Guid("a1d00000-0000-0000-0000-000000000020");
        public static readonly Guid idAlertsTypeMovementsTasksToBeApproved = new Guid("a1d00000-0000-0000-0000-000000000021");
        public static readonly Guid idAlertsTypeMovementsWithReasons = new Guid("a1d00000-0000-0000-0000-000000000022");
        public static readonly Guid idAlertsTypeMovimentFailure = new Guid("a1d00000-0000-0000-0000-000000000023");
        public static readonly Guid idAlertsTypeMovimentMissing = new Guid("a1d00000-0000-0000-0000-000000000024");
        public static readonly Guid idAlertsTypeNoMovementsUntilEntryTolerance = new Guid("a1d00000-0000-0000-0000-000000000025");
        public static readonly Guid idAlertsTypeScheduleFailure = new Guid("a1d00000-0000-0000-0000-000000000026");
        public static readonly Guid idAlertsTypeUnmarkVacations = new Guid("a1d00000-0000-0000-0000-000000000027");
        public static readonly Guid idAlertsTypeVacationsDepartmentOverlap = new Guid("a1d00000-0000-0000-0000-000000000028");
        public static readonly Guid idAlertsTypeVacationsExceeded = new Guid("a1d00000-0000-0000-0000-000000000029");
        public static readonly Guid idAlertsTypeWeekScheduleFailure = new Guid("a1d00000-0000-0000-0000-000000000030");
        public static readonly Guid idAlertsTypeYearFaults = new Guid("a1d00000-0000-0000-0000-000000000031");
        /// <summary>
        /// Alert types take 1 to 31. The numbers follow the alphabetical order of the names, not
        /// any grouping by meaning.
        /// </summary>
        public static readonly Guid idCardProfile = new Guid("a1d00000-0000-0000-0000-000000000032");
        public static readonly Guid idCity = new Guid("a1d00000-0000-0000-0000-000000000033");
        public static readonly Guid idCloudServiceTypeExportFiles = new Guid("a1d00000-0000-0000-0000-000000000034");
        public static readonly Guid idCloudServiceTypeImportMoviments = new Guid("a1d00000-0000-0000-0000-000000000035");
        public static readonly Guid idDepartment = new Guid("a1d00000-0000-0000-0000-000000000036");
        public static readonly Guid idDevices = new Guid("a1d00000-0000-0000-0000-000000000037");
        public static readonly Guid idDevicesType = new Guid("a1d00000-0000-0000-0000-000000000038");
        public static readonly Guid idDevicesTypeSuprema2 = new Guid("a1d00000-0000-0000-0000-000000000039");
        public static readonly Guid idDevicesTypeSupremaBioEntry = new Guid("a1d00000-0000-0000-0000-000000000040");
        public static readonly Guid idDevicesTypeSupremaBioEntryW = new Guid("a1d00000-0000-0000-0000-000000000041");
        /// <summary>
        /// The door movement types (53 to 55) and the movement directions (58 to 60) have matching
        /// names but distinct ids. A value from one set never equals one from the other, so the
        /// sets cannot stand in for each other in a comparison.
        /// </summary>
        public static readonly Guid idDevicesTypeSupremaBiolite = new Guid("a1d00000-0000-0000-0000-000000000042");
        public static readonly Guid idDevicesTypeSupremaBiostation = new Guid("a1d00000-0000-0000-0000-000000000043");
        public static readonly Guid idDevicesTypeSupremaBiostation2 = new Guid("a1d00000-0000-0000-0000-000000000044");
        public static readonly Guid idDevicesTypeSupremaDStation = new Guid("a1d00000-0000-0000-0000-000000000045");
        public static readonly Guid idDevicesTypeSupremaFacestation = new Guid("a1d00000-0000-0000-0000-000000000046");
        public static readonly Guid idDevicesTypeSupremaXPass = new Guid("a1d00000-0000-0000-0000-000000000047");
        public static readonly Guid idDevicesTypeSupremaXPassSlim = new Guid("a1d00000-0000-0000-0000-000000000048");
        public static readonly Guid idDevicesTypeSupremaXStation = new Guid("a1d00000-0000-0000-0000-000000000049");
        /// <summary>
        /// The movement types take 61 to 68. Access results and entry/exit kinds share this one
        /// range.
        /// </summary>
        public static readonly Guid idDevicesTypeZKC3 = new Guid("a1d00000-0000-0000-0000-000000000050");
        public static readonly Guid idDevicesTypeZKInbio = new Guid("a1d00000-0000-0000-0000-000000000051");
        public static readonly Guid idDocuments = new Guid("a1d00000-0000-0000-0000-000000000052");
        public static readonly Guid idDoorMovimentTypeEntry = new Guid("a1d00000-0000-0000-0000-000000000053");
        public static readonly Guid idDoorMovimentTypeEntryExit = new Guid("a1d00000-0000-0000-0000-000000000054");
        public static readonly Guid idDoorMovimentTypeExit = new Guid("a1d00000-0000-0000-0000-000000000055");
        public static readonly Guid idDoors = new Guid("a1d00000-0000-0000-0000-000000000056");
        public static readonly Guid idEmployee = new Guid("a1d00000-0000-0000-0000-000000000057");
        public static readonly Guid idMovimentsDirectionEntry = new Guid("a1d00000-0000-0000-0000-000000000058");
        public static readonly Guid idMovimentsDirectionEntryExit = new Guid("a1d00000-0000-0000-0000-000000000059");
        public static readonly Guid idMovimentsDirectionExit = new Guid("a1d00000-0000-0000-0000-000000000060");
        public static readonly Guid idMovimentsTypeAccessDenied = new Guid("a1d00000-0000-0000-0000-000000000061");
        public static readonly Guid idMovimentsTypeAccessGranted = new Guid("a1d00000-0000-0000-0000-000000000062");
        public static readonly Guid idMovimentsTypeEntryAfterBreak = new Guid("a1d00000-0000-0000-0000-000000000063");
        public static readonly Guid idMovimentsTypeEntryExtraHours = new Guid("a1d00000-0000-0000-0000-000000000064");
        /// <summary>
        /// The extra-hours types take 76 to 94. Their numbers carry no priority or sequence, so
        /// ordering by id says nothing about which rule applies first.
        /// </summary>
        public static readonly Guid idMovimentsTypeEntryWork = new Guid("a1d00000-0000-0000-0000-000000000065");
        public static readonly Guid idMovimentsTypeExitExtraHours = new Guid("a1d00000-0000-0000-0000-000000000066");
        public static readonly Guid idMovimentsTypeExitForBreak = new Guid("a1d00000-0000-0000-0000-000000000067");
        public static readonly Guid idMovimentsTypeExitWork = new Guid("a1d00000-0000-0000-0000-000000000068");
        public static readonly Guid idNationality = new Guid("a1d00000-0000-0000-0000-000000000069");
        public static readonly Guid idReasonsFault = new Guid("a1d00000-0000-0000-0000-000000000070");
        public static readonly Guid idReasonsLate = new Guid("a1d00000-0000-0000-0000-000000000071");
        public static readonly Guid idSchedules = new Guid("a1d00000-0000-0000-0000-000000000072");
        public static readonly Guid idSystemAuditTypeAction = new Guid("a1d00000-0000-0000-0000-000000000073");
        public static readonly Guid idSystemAuditTypeCreate = new Guid("a1d00000-0000-0000-0000-000000000074");
        public static readonly Guid idTaskManagementProfileTask = new Guid("a1d00000-0000-0000-0000-000000000075");
        public static readonly Guid idTypeExtraHoursAfterLimit = new Guid("a1d00000-0000-0000-0000-000000000076");
        public static readonly Guid idTypeExtraHoursDay = new Guid("a1d00000-0000-0000-0000-000000000077");
        public static readonly Guid idTypeExtraHoursDefault = new Guid("a1d00000-0000-0000-0000-000000000078");
        public static readonly Guid idTypeExtraHoursFirstExtraHour = new Guid("a1d00000-0000-0000-0000-000000000079");
        public static readonly Guid idTypeExtraHoursFirstExtraHourNight = new Guid("a1d00000-0000-0000-0000-000000000080");
        public static readonly Guid idTypeExtraHoursHolidays = new Guid("a1d00000-0000-0000-0000-000000000081");
        public static readonly Guid idTypeExtraHoursNight = new Guid("a1d00000-0000-0000-0000-000000000082");
        public static readonly Guid idTypeExtraHoursNocturnal = new Guid("a1d00000-0000-0000-0000-000000000083");
        public static readonly Guid idTypeExtraHoursOnDayOff = new Guid("a1d00000-0000-0000-0000-000000000084");
        public static readonly Guid idTypeExtraHoursOnDayOffNight = new Guid("a1d00000-0000-0000-0000-000000000085");
        public static readonly Guid idTypeExtraHoursSaturdays = new Guid("a1d00000-0000-0000-0000-000000000086");
        public static readonly Guid idTypeExtraHoursSecondExtraHour = new Guid("a1d00000-0000-0000-0000-000000000087");
        public static readonly Guid idTypeExtraHoursSecondExtraHourNight = new Guid("a1d00000-0000-0000-0000-000000000088");
        public static readonly Guid idTypeExtraHoursSundays = new Guid("a1d00000-0000-0000-0000-000000000089");
        public static readonly Guid idTypeExtraHoursThirdExtraHour = new Guid("a1d00000-0000-0000-0000-000000000090");
        public static readonly Guid idTypeExtraHoursUntilLimit = new Guid("a1d00000-0000-0000-0000-000000000091");
        public static readonly Guid idTypeExtraHoursWorkOnHolidays = new Guid("a1d00000-0000-0000-0000-000000000092");
        public static readonly Guid idTypeExtraHoursWorkOnSaturdays = new Guid("a1d00000-0000-0000-0000-000000000093");
        public static readonly Guid idTypeExtraHoursWorkOnSundays = new Guid("a1d00000-0000-0000-0000-000000000094");
        public static readonly Guid idUsers = new Guid("a1d00000-0000-0000-0000-000000000095");
        /// <summary>
        /// Afternoon, day and morning are numbered in name order, not time-of-day order. Any range
        /// or ordering test over these three ids has no meaning.
        /// </summary>
        public static readonly Guid idVacationsAfternoon = new Guid("a1d00000-0000-0000-0000-000000000096");
        public static readonly Guid idVacationsDay = new Guid("a1d00000-0000-0000-0000-000000000097");
        public static readonly Guid idVacationsMorning = new Guid("a1d00000-0000-0000-0000-000000000098");
        /// <summary>
        /// 99 is the highest number used. A new entry placed alphabetically among the others still
        /// needs an unused number, such as 100. Renumbering the existing names to keep the sequence
        /// would move them off the rows the seed scripts already created.
        /// </summary>
        public static readonly Guid idWorkInformationDefault = new Guid("a1d00000-0000-0000-0000-000000000099");
    }
}
