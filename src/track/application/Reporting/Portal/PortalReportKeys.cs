/*
 * Defines the string keys that name each portal report, as compile-time constants. Every member
 * after KeyPrefix is KeyPrefix joined to a lowercase, hyphen-separated suffix, so all the values
 * differ only after the "portal." part. Because the members are const, the joining happens at
 * compile time and each place that uses a key embeds the finished string, so changing a value
 * needs every referring assembly rebuilt. Many keys come in pairs where one adds
 * "-with-department" to the other's suffix.
 */
namespace track.application.Reporting.Portal
{
    /// <summary>
    /// Global keys for report
    /// </summary>
    public static class PortalReportKeys
    {
        /// <summary>
        /// Shared prefix of every key below; with its trailing dot, Absences becomes
        /// "portal.absences". Editing it changes all values at once, so a key string saved
        /// elsewhere under the old prefix would no longer equal these constants.
        /// </summary>
        public const string KeyPrefix = "portal.";
        public const string Absences = KeyPrefix + "absences";
        public const string AbsencesWithDepartment = KeyPrefix + "absences-with-department";
        public const string Absenteeism = KeyPrefix + "absenteeism";
        public const string AbsenceTypes = KeyPrefix + "absence-types";
        public const string AbsenceTypesWithDays = KeyPrefix + "absence-types-with-days";
        /// <summary>
        /// The vacations group has seven keys; VacationsDepartment has no "with" in its suffix, so
        /// "portal.vacations-department" and "portal.vacations-with-department" are two different
        /// keys.
        /// </summary>
        public const string Vacations = KeyPrefix + "vacations";
        public const string VacationsWithDepartment = KeyPrefix + "vacations-with-department";
        public const string VacationsDepartment = KeyPrefix + "vacations-department";
        public const string VacationsResume = KeyPrefix + "vacations-resume";
        public const string VacationsResumeWithDepartment = KeyPrefix + "vacations-resume-with-department";
        public const string VacationsOverall = KeyPrefix + "vacations-overall";
        public const string VacationsOverallWithDepartment = KeyPrefix + "vacations-overall-with-department";
        /// <summary>
        /// Because each value is a constant expression, these keys can serve as switch case labels
        /// or attribute arguments, which static readonly fields could not.
        /// </summary>
        public const string WeeklyScale = KeyPrefix + "weekly-scale";
        public const string WeeklyScaleWithDepartment = KeyPrefix + "weekly-scale-with-department";
        public const string MonthlyScale = KeyPrefix + "monthly-scale";
        /// <summary>
        /// MonthlyScale has no department variant here; its only longer form is
        /// MonthlyScaleWithDayOffVacations.
        /// </summary>
        public const string MonthlyScaleWithDayOffVacations = KeyPrefix + "monthly-scale-with-day-off-vacations";
        public const string YearlyScale = KeyPrefix + "yearly-scale";
        public const string Scales = KeyPrefix + "scales";
        public const string Changes = KeyPrefix + "changes";
        /// <summary>
        /// Working days and working hours each pair a base key with a "-with-department" form, e.g.
        /// "portal.working-hours" and "portal.working-hours-with-department".
        /// </summary>
        public const string WorkingDays = KeyPrefix + "working-days";
        public const string WorkingDaysWithDepartment = KeyPrefix + "working-days-with-department";
        public const string WorkingHours = KeyPrefix + "working-hours";
        public const string WorkingHoursWithDepartment = KeyPrefix + "working-hours-with-department";
        public const string MonthlySummary = KeyPrefix + "monthly-summary";
        public const string WeeklySummary = KeyPrefix + "weekly-summary";
        public const string WeeklySummaryWithDepartment = KeyPrefix + "weekly-summary-with-department";
        /// <summary>
        /// Some suffixes start with "employees-" and others with the singular "employee-", so
        /// EmployeeSalary is "portal.employee-salary", not "portal.employees-salary".
        /// </summary>
        public const string Employees = KeyPrefix + "employees";
        public const string Birthdays = KeyPrefix + "birthdays";
        public const string Registration = KeyPrefix + "registration";
        public const string ProfessionalCategory = KeyPrefix + "professional-category";
        public const string MealAllowance = KeyPrefix + "meal-allowance";
        public const string EmployeesSchedulesSummary = KeyPrefix + "employees-schedules-summary";
        public const string EmployeesDetail = KeyPrefix + "employees-detail";
        public const string EmployeesContracts = KeyPrefix + "employees-contracts";
        public const string EmployeeSalary = KeyPrefix + "employee-salary";
        public const string EmployeeMovements = KeyPrefix + "employee-movements";
        public const string EmployeeChangeHistory = KeyPrefix + "employee-change-history";
        public const string Training = KeyPrefix + "training";
        /// <summary>
        /// Each Access* name here has a suffix starting "access-", e.g. AccessEvacuation is
        /// "portal.access-evacuation"; string equality is exact, so it never equals
        /// "portal.access-simple-evacuation".
        /// </summary>
        public const string AccessMovements = KeyPrefix + "access-movements";
        public const string AccessMovementsLog = KeyPrefix + "access-movements-log";
        public const string AccessEmployeesTime = KeyPrefix + "access-employees-time";
        public const string AccessEmployeeMovements = KeyPrefix + "access-employee-movements";
        public const string AccessDeviceMovements = KeyPrefix + "access-device-movements";
        public const string AccessDeviceHour = KeyPrefix + "access-device-hour";
        public const string AccessEvacuation = KeyPrefix + "access-evacuation";
        public const string AccessSimpleEvacuation = KeyPrefix + "access-simple-evacuation";
        public const string AccessWithDependencies = KeyPrefix + "access-with-dependencies";
        public const string AccessByDepartment = KeyPrefix + "access-by-department";
        public const string AccessEmployeeDetails = KeyPrefix + "access-employee-details";
        public const string AccessTemperature = KeyPrefix + "access-temperature";
        public const string AccessVisitorsMovements = KeyPrefix + "access-visitors-movements";
        public const string AccessVisitorsAccessTimes = KeyPrefix + "access-visitors-access-times";
        public const string SportClasses = KeyPrefix + "sport-classes";
        public const string SportClientsInClasses = KeyPrefix + "sport-clients-in-classes";
        public const string SportAccessByHour = KeyPrefix + "sport-access-by-hour";
        public const string CountPeopleByDevice = KeyPrefix + "count-people-by-device";
        public const string CountPeopleByZone = KeyPrefix + "count-people-by-zone";
        public const string AccessZonesCapacity = KeyPrefix + "access-zones-capacity";
        /// <summary>
        /// Task management keys are not contiguous: three more appear further down (daily summary,
        /// day sheet, task sheet), all with suffixes starting "task-management-".
        /// </summary>
        public const string TaskManagementHoursByDepartment = KeyPrefix + "task-management-hours-by-department";
        public const string TaskManagementHoursPerTask = KeyPrefix + "task-management-hours-per-task";
        public const string TaskManagementHoursByEmployees = KeyPrefix + "task-management-hours-by-employees";
        public const string TaskManagementHoursNoSchedule = KeyPrefix + "task-management-hours-no-schedule";
        public const string TaskManagementMovements = KeyPrefix + "task-management-movements";
        public const string DeviceMovements = KeyPrefix + "device-movements";
        public const string TicketingTicketsPrinted = KeyPrefix + "ticketing-tickets-printed";
        public const string TicketingTicketsAccess = KeyPrefix + "ticketing-tickets-access";
        public const string TicketingKeyActivation = KeyPrefix + "ticketing-key-activation";
        public const string ParksVisitorAccess = KeyPrefix + "parks-visitor-access";
        public const string ParksUserAccess = KeyPrefix + "parks-user-access";
        /// <summary>
        /// ProofOfLifeStatisticsByDay extends ProofOfLifeStatistics, giving
        /// "portal.proof-of-life-statistics-by-day".
        /// </summary>
        public const string ProofOfLife = KeyPrefix + "proof-of-life";
        public const string ProofOfLifePensioners = KeyPrefix + "proof-of-life-pensioners";
        public const string ProofOfLifeStatistics = KeyPrefix + "proof-of-life-statistics";
        public const string ProofOfLifeStatisticsByDay = KeyPrefix + "proof-of-life-statistics-by-day";
        public const string ExpensesByEmployees = KeyPrefix + "expenses-by-employees";
        /// <summary>
        /// The four canteen keys combine two optional endings on "canteen-menu-reservation",
        /// "-plates" and "-check-in", with "-plates" placed first when both apply.
        /// </summary>
        public const string CanteenMenuReservation = KeyPrefix + "canteen-menu-reservation";
        public const string CanteenMenuReservationCheckIn = KeyPrefix + "canteen-menu-reservation-check-in";
        public const string CanteenMenuReservationPlates = KeyPrefix + "canteen-menu-reservation-plates";
        public const string CanteenMenuReservationPlatesCheckIn = KeyPrefix + "canteen-menu-reservation-plates-check-in";
        public const string Audit = KeyPrefix + "audit";
        public const string AccumulatedByZone = KeyPrefix + "accumulated-by-zone";
        public const string MovementsByZone = KeyPrefix + "movements-by-zone";
        public const string AccumulatedPerDevice = KeyPrefix + "accumulated-per-device";
        public const string EmployeesByDevice = KeyPrefix + "employees-by-device";
        public const string TaskManagementDailySummary = KeyPrefix + "task-management-daily-summary";
        public const string TaskManagementDaySheet = KeyPrefix + "task-management-day-sheet";
        public const string TaskManagementTaskSheet = KeyPrefix + "task-management-task-sheet";
        /// <summary>
        /// HourPackageDailySummaryWithMovements lengthens HourPackageDailySummary with
        /// "-with-movements", the same way other keys add "-with-department".
        /// </summary>
        public const string HourPackageAccumulated = KeyPrefix + "hour-package-accumulated";
        public const string HourPackageAccumulatedByPeriod = KeyPrefix + "hour-package-accumulated-by-period";
        public const string HourPackageDailySummary = KeyPrefix + "hour-package-daily-summary";
        public const string HourPackageDailySummaryWithMovements = KeyPrefix + "hour-package-daily-summary-with-movements";
        public const string HourPackageTotalsByPeriod = KeyPrefix + "hour-package-totals-by-period";
        public const string Balance = KeyPrefix + "balance";
        public const string Timesheet = KeyPrefix + "timesheet";
        public const string MonthlyTimesheet = KeyPrefix + "monthly-timesheet";
        public const string CharacterizedOvertime = KeyPrefix + "characterized-overtime";
        /// <summary>
        /// ActualWork has three longer forms; ActualWorkOnlyResume and ActualWorkWithResume differ
        /// only in "only" versus "with" inside the suffix.
        /// </summary>
        public const string ActualWork = KeyPrefix + "actual-work";
        public const string ActualWorkWithParamExtraHours = KeyPrefix + "actual-work-with-param-extra-hours";
        public const string ActualWorkWithResume = KeyPrefix + "actual-work-with-resume";
        public const string ActualWorkOnlyResume = KeyPrefix + "actual-work-only-resume";
        /// <summary>
        /// The day-resume keys all start "day-resume-"; most extend "day-resume-movs", while
        /// DayResumeNightHours, DayResumeWithoutSchedule and DayResumeAccumulatedPerWeek do not.
        /// </summary>
        public const string DayResumeMovs = KeyPrefix + "day-resume-movs";
        public const string DayResumeMovsWithoutExtraHours = KeyPrefix + "day-resume-movs-without-extra-hours";
        public const string DayResumeMovsWeek = KeyPrefix + "day-resume-movs-week";
        public const string DayResumeNightHours = KeyPrefix + "day-resume-night-hours";
        public const string DayResumeMovsEs = KeyPrefix + "day-resume-movs-es";
        public const string DayResumeMovsWithZones = KeyPrefix + "day-resume-movs-with-zones";
        public const string DayResumeWithoutSchedule = KeyPrefix + "day-resume-without-schedule";
        /// <summary>
        /// Last key, "portal.day-resume-accumulated-per-week"; a key written without KeyPrefix
        /// would fall outside the shared "portal." form.
        /// </summary>
        public const string DayResumeAccumulatedPerWeek = KeyPrefix + "day-resume-accumulated-per-week";
    }
}
