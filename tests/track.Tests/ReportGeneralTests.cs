using System.Collections;
using System.Data;
using track.application.Dtos.Aggregates;
using track.application.Helpers;
using track.application.Reporting;
using track.composition;
using track.domain;
using track.domain.Constants;
using track.domain.Entities;
using track.Tests.Support;
using Xunit;
using static track.Tests.Plans;

namespace track.Tests;

/// <summary>
/// Each test gets a fresh instance with its own Logic, because xUnit builds the class per test, but
/// all tests share one database through the fixture.
/// </summary>
public class ReportGeneralTests : IClassFixture<DatabaseFixture>
{
    private readonly string _cs;
    private readonly Logic _logic;
    /// <summary>
    /// Shared across the class and raised with Interlocked, so every employee written to the shared
    /// database gets a number no other test has used. The first one is 901.
    /// </summary>
    private static int _number = 900;

    public ReportGeneralTests(DatabaseFixture database)
    {
        _cs = database.ConnectionString;
        _logic = new Logic(_cs);
    }

    private sealed class Tables
    {
        public DataTable Result, Absences, Extra, Delays, Faults, Employees, EmpAbsences, EmpExtra, EmpDelays, EmpFaults, Resume;
    }

    private Tables Run(EmployeeDto employee, DateTime from, DateTime to, bool getResume = false, bool zones = false)
    {
        var t = new Tables();
        logicReportGeneral.ConsultData(_logic, new ArrayList { employee.IdEmployees }, from, AppConstants.GetEndDay(to), true, false, false, false, false, false,
            ref t.Result, ref t.Absences, ref t.Extra, ref t.Delays, ref t.Faults, ref t.Employees, ref t.EmpAbsences, ref t.EmpExtra, ref t.EmpDelays, ref t.EmpFaults, ref t.Resume,
            showMovementsOrigin: zones, showZones: zones, getResume: getResume);
        return t;
    }

    private static string[] Col(DataTable table, string column) => table.Rows.Cast<DataRow>().Select(r => Convert.ToString(r[column])).ToArray();

    private T Add<T>(T entity) where T : class => ErpTests.Add(_logic, entity);

    private void AddMissing<T>(Guid id, T entity) where T : class
    {
        // Rows with fixed identifiers may already exist from another test in the same database, so
        // they are inserted only when absent to avoid a duplicate key.
        if (_logic.CrudService.Get<T>(id) == null) Add(entity);
    }

    private EmployeeDto Employee(string department = "Produção", Guid? profile = null) =>
        Add(new EmployeeDto { Number = Interlocked.Increment(ref _number), Name = "Ana", Enable = true, IdProfile = profile, IdDepartment = Add(new DepartmentDto { Name = department }).IdDepartment });

    /// <summary>A recalculated day: expected 08:00, then the clockings given in minutes from midnight.</summary>
    private WorkResumeDto Day(EmployeeDto employee, DateTime date, Guid? schedule = null, Guid? info = null, params int[] clockings)
    {
        // The working day runs from 06:00 to 06:00 the next day, with 08:00 expected. Clocking i
        // fills property M(i+1), so 540 becomes M1 = 09:00.
        var day = new WorkResumeDto { IdEmployee = employee.IdEmployees, Date = date, Day = date.Day, Month = date.Month, Year = date.Year, IdSchedule = schedule ?? Guid.Empty,
            IdWorkInformation = info ?? Guid.Empty, StartOfDay = date.AddHours(6), EndOfDay = date.AddHours(30), MinWorkHours = At(8), AbsenceDescription = "", ExtraHoursToDisplay = "00:00", ExtraHoursAproved = true };
        for (int i = 0; i < clockings.Length; i++)
            typeof(WorkResumeDto).GetProperty("M" + (i + 1))!.SetValue(day, date.AddMinutes(clockings[i]));
        return day;
    }

    [Fact]
    public void RecalculatedDaysGiveRowsSubsetsEmployeeListsAndTotals()
    {
        var e = Employee();
        Guid schedule = Add(new ScheduleDto { Name = "Normal", EntryHour = At(9), ExitHour = At(18), StartEntryHour = At(7), StopEntryHour = At(10), StartExitHour = At(17), StopExitHour = At(20), MinWorkHours = At(8) }).IdSchedules;
        Guid info = Add(new WorkInformationDto { Name = "Presencial" }).IdWorkInformation;
        Add(new EmployeeWorkRegimeDto { IdEmployee = e.IdEmployees, StartDate = new DateTime(2025, 1, 1), IsActive = true, PresenceDaysPerWeek = 3 });
        // Clockings 540, 780, 840 and 1110 are 09:00, 13:00, 14:00 and 18:30.
        var monday = Day(e, new DateTime(2025, 3, 3), schedule, info, 540, 780, 840, 1110);
        monday.EfectiveWorkHours = monday.FullEfectiveWorkHours = At(8, 30);
        monday.ExtraHoursToDisplay = "00:30";
        Add(monday);
        // An odd number of clockings is what gives this day "Faltam marcações" among the faults.
        var late = Day(e, new DateTime(2025, 3, 4), schedule, info, 560, 780, 840);
        late.LateTime = At(0, 20);
        late.HasExceptions = 1;
        Add(late);
        var absent = Day(e, new DateTime(2025, 3, 5), schedule, info);
        absent.IsOnAbsences = true;
        absent.AbsenceDescription = "Doença - 08:00";
        Add(absent);
        var fault = Day(e, new DateTime(2025, 3, 6), schedule, info);
        fault.Fault = true;
        Add(fault);
        // 1320 and 1800 are 22:00 and 06:00 the next day. The report marks a clocking past
        // midnight with "*".
        Add(Day(e, new DateTime(2025, 3, 10), schedule, info, 1320, 1800));
        // March 12 lies after the period end of March 11, so it gives no row.
        Add(Day(e, new DateTime(2025, 3, 12), schedule, info));
        Guid halfType = Add(new TypeExtraHourDto { Code = "HE1", Description = "1.ª hora", Factor = 0.5m }).IdTypeExtraHours;
        Add(new ExtraHourDto { IdEmployees = e.IdEmployees, IdTypeExtraHours = halfType, Date = new DateTime(2025, 3, 3), DateOfProccess = new DateTime(2025, 3, 3), Quantity = 1.5m, EffectiveQuantity = 1.5m });
        AddMissing(AppIdentifiers.idReasonsFault, new ReasonDto { IdReasons = AppIdentifiers.idReasonsFault, Name = "Falta injustificada" });
        Add(new AbsenceDto { IdEmployees = e.IdEmployees, Reason = AppIdentifiers.idReasonsFault, StartDate = new DateTime(2025, 3, 6, 9, 0, 0), EndDate = new DateTime(2025, 3, 6, 18, 0, 0), DateOfProccess = new DateTime(2025, 3, 6), Hours = 8 });
        Guid function = Add(new CareerFunctionDto { Name = "Operadora" }).IdCareerFunction;
        // The dates are relative to now so the function is current whenever the test runs.
        Add(new EmployeeCareerFunctionDto { IdEmployee = e.IdEmployees, IdCareerFunction = function, StartDate = DateTime.Now.AddYears(-1), EndDate = DateTime.Now.AddYears(1) });

        var t = Run(e, new DateTime(2025, 3, 3), new DateTime(2025, 3, 11), getResume: true);

        Assert.Equal(new[] { "03/03/2025", "04/03/2025", "05/03/2025", "06/03/2025", "10/03/2025" }, Col(t.Result, "dateStr"));
        DataRow first = t.Result.Rows[0];
        // Week 10 is the ISO week of 3 March 2025. extraHours 00:30 is 08:30 effective minus 08:00
        // expected, and HoursExtra holds those 30 as minutes.
        Assert.Equal(new object[] { "Produção", "Seg", 10, "09:00", "13:00", "14:00", "18:30", "08:00", "08:30", "00:30", "Presencial", "Normal" },
            new[] { "depName", "weekDayName", "weekCalc", "movEntry1", "movExit1", "movEntry2", "movExit2", "expectedHours", "efectiveHours", "extraHours", "extraInfo", "scheduleInfo" }.Select(c => first[c]));
        Assert.Equal(30f, first["HoursExtra"]);
        Assert.Equal("06:00*", t.Result.Rows[4]["movExit1"]);
        Assert.Equal(new[] { "00:30", "00:20" }, new[] { first["extraHours"], t.Result.Rows[1]["late"] });
        Assert.Equal(new[] { "03/03/2025" }, Col(t.Extra, "dateStr"));
        Assert.Equal(new[] { "04/03/2025" }, Col(t.Delays, "dateStr"));
        Assert.Equal(new[] { "05/03/2025" }, Col(t.Absences, "dateStr"));
        // The late day shows up here too, because of its missing clocking, while the day with a
        // recorded fault has no absence text.
        Assert.Equal(new[] { "04/03/2025", "06/03/2025" }, Col(t.Faults, "dateStr"));
        Assert.Equal(new[] { "Faltam marcações", "" }, Col(t.Faults, "absenceInfo"));
        Assert.Equal("", t.Result.Rows[1]["absenceInfo"]);
        // The presence summary covers both weeks of the period, not only the first.
        Assert.Equal(new[] { "Sem. 10: 2/3 | Sem. 11: 1/3" }, Col(t.Employees, "teleworkInfo"));
        Assert.All(new[] { t.EmpAbsences, t.EmpExtra, t.EmpDelays, t.EmpFaults }, table => Assert.Equal(1, table.Rows.Count));
        // expected 40:00 is five day rows of 08:00. Only Monday carries effective hours.
        // TotalInjustified counts the 8 hours of the absence with the fault reason.
        Assert.Equal(new object[] { "Operadora", "1.5", "0", "8", "0", "40:00", "08:30", "00:30" },
            new[] { "function", "TotalExtraHours1", "TotalExtraHours2", "TotalInjustified", "TotalLate", "expected", "efective", "extra" }.Select(c => t.Resume.Rows[0][c]));
    }

    [Fact]
    public void FillerDaysTakeTheirScheduleAbsenceVacationHolidayAndWeekend()
    {
        Guid work = Add(new ScheduleDto { Name = "Dia", StartEntryHour = At(7), StopExitHour = At(20), MinWorkHours = At(8) }).IdSchedules;
        AddMissing(AppIdentifiers.idSchedules, new ScheduleDto { IdSchedules = AppIdentifiers.idSchedules, Name = "Folga" });
        Guid profile = Add(new ProfileDto { Name = "Semana" }).IdProfile;
        var plan = new MonthScheduleDto();
        for (int d = 1; d <= 31; d++)
            typeof(MonthScheduleDto).GetProperty("Day" + d)!.SetValue(plan, BusinessCalendarHelper.IsWeekend(new DateTime(2025, 3, d)) ? AppIdentifiers.idSchedules : work);
        Add(new ProfileMonthScheduleDto { IdProfile = profile, IdMonthSchedules = Add(plan).IdMonthSchedules, Year = 2025, Month = 3 });
        var e = Employee(profile: profile);
        Add(Day(e, new DateTime(2025, 3, 19), work));
        Guid reason = Add(new ReasonDto { Name = "Consulta", Code = "CM", BackColor = "Red", TextColor = "White" }).IdReasons;
        Add(new AbsenceDto { IdEmployees = e.IdEmployees, Reason = reason, StartDate = new DateTime(2025, 3, 17, 9, 0, 0), EndDate = new DateTime(2025, 3, 17, 11, 0, 0), DateOfProccess = new DateTime(2025, 3, 17), Hours = 2 });
        Add(new VacationDto { IdEmployees = e.IdEmployees, StartDate = new DateTime(2025, 3, 18), EndDate = new DateTime(2025, 3, 18, 23, 59, 59), DateOfProccess = new DateTime(2025, 3, 1), Approved = true });
        // March 20 is a Thursday, so it expects no hours and shows "Feriado".
        Add(new HolidayDto { Day = 20, Month = 3, Year = 2025, Name = "Feriado municipal" });
        // These parameters are changed on this test's Logic only, and the runs below read them.
        var p = _logic.Parameters.ParametersDto;
        p.AllDaysInReports = p.ShowExpectedHoursInAllReportDays = true;
        p.DescriptionToAppearInDaysWithoutSchedule = "Sem horário";

        var t = Run(e, new DateTime(2025, 3, 17), new DateTime(2025, 3, 23));

        Assert.Equal(new[] { "Seg", "Ter", "Qua", "Qui", "Sex", "Sab", "Dom" }, Col(t.Result, "weekDayName"));
        Assert.Equal(new[] { "08:00", "08:00", "08:00", "", "08:00", "", "" }, Col(t.Result, "expectedHours"));
        Assert.Equal(new[] { "Consulta - 02:00", "Férias", "", "", "", "", "" }, Col(t.Result, "absenceInfo"));
        Assert.Equal(new[] { "Sem horário", "Sem horário", "", "Sem horário - Feriado", "", "Sem horário", "Sem horário" }, Col(t.Result, "extraInfo"));
        Assert.Equal(new[] { "Red", "LightGreen", "", "LightBlue", "", "LightGray", "LightGray" }, Col(t.Result, "backColor"));
        Assert.Equal(new[] { "White", "Black", "", "Black", "", "Black", "Black" }, Col(t.Result, "textColor"));
        Assert.Equal(new[] { "S", "N", "N", "N", "N", "N", "N" }, Col(t.Result, "hasAbsences"));
        Assert.Equal(new[] { "N", "S", "N", "N", "N", "N", "N" }, Col(t.Result, "hasVacations"));

        // Without AllDaysInReports only the days with scheduled hours get a filler row.
        p.AllDaysInReports = false;
        // The holiday and the weekend are dropped. Wednesday stays because it has a recalculated
        // day.
        Assert.Equal(new[] { "Seg", "Ter", "Qua", "Sex" }, Col(Run(e, new DateTime(2025, 3, 17), new DateTime(2025, 3, 23)).Result, "weekDayName"));
    }

    [Fact]
    public void UnapprovedDaysShowTheirApprovedRecordsRoundedByMinTimeForExtraHours()
    {
        var e = Employee();
        // With rounding down to quarters, 40, 8 and 55 minutes become 30, 0 and 45. Rounding up
        // gives 45, 15 and 60.
        foreach (var (day, minutes) in new[] { (7, 40), (8, 8), (9, 55) })
        {
            var resume = Day(e, new DateTime(2025, 4, day));
            resume.ExtraHoursAproved = false;
            // This value must never appear. On unapproved days the report takes the approved
            // records instead, and the 1-hour unapproved record is left out.
            resume.ExtraHoursToDisplay = "09:99";
            Guid id = Add(resume).IdWorkResume;
            Add(new WorkResumeExtraHourDto { IdWorkResume = id, ExtraHours = At(0, minutes), ExtraHoursApproved = true });
            Add(new WorkResumeExtraHourDto { IdWorkResume = id, ExtraHours = At(1), ExtraHoursApproved = false });
        }
        var p = _logic.Parameters.ParametersDto;
        Assert.Equal(new[] { "00:40", "00:08", "00:55" }, Col(Run(e, new DateTime(2025, 4, 7), new DateTime(2025, 4, 9)).Result, "extraHours"));
        p.RoundExtraHours = true;
        Assert.Equal(new[] { "00:30", "00:00", "00:45" }, Col(Run(e, new DateTime(2025, 4, 7), new DateTime(2025, 4, 9)).Result, "extraHours"));
        p.RoundExtraHoursUp = true;
        var t = Run(e, new DateTime(2025, 4, 7), new DateTime(2025, 4, 9));
        Assert.Equal(new[] { "00:45", "00:15", "01:00" }, Col(t.Result, "extraHours"));
        Assert.Equal(new[] { "45", "15", "60" }, Col(t.Result, "HoursExtra"));
        Assert.Equal(3, t.Extra.Rows.Count);
    }

    [Fact]
    public void HourPackageBalancesCarryTheCappedPreviousMonthAndTheMonthToDate()
    {
        var e = Employee();
        var negative = Employee();
        // Only the last December balance, 600 minutes, is carried. The year-transition cap of 240
        // cuts it to 04:00.
        Add(new HourPackageDto { IdEmployee = e.IdEmployees, Date = new DateTime(2024, 12, 15), Month = 12, Year = 2024, Balance = 100 });
        Add(new HourPackageDto { IdEmployee = e.IdEmployees, Date = new DateTime(2024, 12, 31), Month = 12, Year = 2024, Balance = 600 });
        Add(new HourPackageDto { IdEmployee = negative.IdEmployees, Date = new DateTime(2024, 12, 31), Month = 12, Year = 2024, Balance = -75 });
        Add(new HourPackageResumeDto { IdEmployee = e.IdEmployees, Date = new DateTime(2025, 1, 2), Day = 2, Month = 1, Year = 2025, Total = 30, Approved = true, JustificationByEmployee = true });
        Add(new HourPackageResumeDto { IdEmployee = e.IdEmployees, Date = new DateTime(2025, 1, 3), Day = 3, Month = 1, Year = 2025, Total = 20, TotalManual = 45, Manual = true, Approved = true, JustificationByEmployee = true });
        Add(new HourPackageResumeDto { IdEmployee = e.IdEmployees, Date = new DateTime(2025, 1, 6), Day = 6, Month = 1, Year = 2025, Total = 60 });
        foreach (var employee in new[] { e, negative })
            foreach (int day in new[] { 3, 6 })
                Add(Day(employee, new DateTime(2025, 1, day)));
        var p = _logic.Parameters.ParametersDto;
        (p.HourPackageMaxQuarterPass, p.HourPackageMaxMonthPass, p.HourPackageYearTransitionMinutes) = (540, 480, 240);

        var t = Run(e, new DateTime(2025, 1, 3), new DateTime(2025, 1, 6));

        string[] columns = { "packageHoursMonthBefore", "packageHoursBalanceDay", "packageHoursBalanceDayOriginal", "packageHoursBalanceDayManual", "packageHoursBalanceMonth", "packageHoursBalanceMonthAccumulated" };
        // For 3 January the manual 45 minutes replace the original 20. The month gives 30 + 45 =
        // 01:15, and the accumulated total is 04:00 + 01:15 = 05:15.
        Assert.Equal(new object[] { "04:00", "00:45", "00:20", "00:45", "01:15", "05:15" }, columns.Select(c => t.Result.Rows[0][c]));
        // An entry not approved shows its values but adds nothing to the balances.
        Assert.Equal(new object[] { "04:00", "00:00", "01:00", "00:00", "01:15", "05:15" }, columns.Select(c => t.Result.Rows[1][c]));
        // A negative balance is carried whole, -75 minutes being -01:15, without the cap.
        Assert.Equal(new[] { "-01:15", "-01:15" }, Col(Run(negative, new DateTime(2025, 1, 3), new DateTime(2025, 1, 6)).Result, "packageHoursMonthBefore"));
    }

    [Fact]
    public void ZonesAndOriginsComeFromTheDaysMovements()
    {
        var e = Employee();
        Guid store = Add(new ZoneDto { Name = "Loja", IdEmployees = e.IdEmployees, Active = true, Coordinates = "38.7223,-9.1393", Radius = "200" }).IdZones;
        Guid depot = Add(new ZoneDto { Name = "Armazém", IdEmployees = e.IdEmployees, Active = true, Coordinates = "41.1579,-8.6291", Radius = "100" }).IdZones;
        DateTime date = new DateTime(2025, 5, 5);
        // Clockings 540, 780 and 1080 are 09:00, 13:00 and 18:00.
        Add(Day(e, date, clockings: new[] { 540, 780, 1080 }));
        var known = Add(new MovementDto { IdEmployee = e.IdEmployees, Date = date.AddHours(9), IsTimeMoviment = true, Device = AppIdentifiers.idDevices, IdZones = store });
        // These coordinates are about 15 m from the Armazém centre, inside its 100 m radius. The
        // 40.0, -8.0 clocking is over 100 km from both zones.
        var near = Add(new MovementDto { IdEmployee = e.IdEmployees, Date = date.AddHours(13), IsTimeMoviment = true, Device = Guid.NewGuid(), Latitude = 41.158, Longitude = -8.629 });
        var far = Add(new MovementDto { IdEmployee = e.IdEmployees, Date = date.AddHours(18), IsTimeMoviment = true, Device = AppIdentifiers.idDevices, Justification = "Marcação Automática", Latitude = 40.0, Longitude = -8.0 });

        // Running with zones resolves each movement's zone and stores it, which the reads below
        // check.
        DataRow row = Run(e, date, date, zones: true).Result.Rows[0];

        // The origin letter follows the device and justification set on each movement above.
        Assert.Equal(new object[] { "09:00(M)", "13:00(T)", "18:00(A)", "Loja | Armazém" }, new[] { "movEntry1", "movExit1", "movEntry2", "zones" }.Select(c => row[c]));
        Assert.Equal(depot, _logic.CrudService.Get<MovementDto>(near.IdMoviments).IdZones);
        Assert.Equal(Guid.Empty, _logic.CrudService.Get<MovementDto>(far.IdMoviments).IdZones);
        Assert.Equal(store, _logic.CrudService.Get<MovementDto>(known.IdMoviments).IdZones);
    }

    [Fact]
    public void ReportGeneralCommandPrintsTheDayRowsAndTotalsAsCsv()
    {
        var e = Employee();
        Add(Day(e, new DateTime(2025, 6, 2), clockings: new[] { 540, 1080 }));
        string file = Path.Combine(Directory.CreateTempSubdirectory("report").FullName, "track.json");
        // The command reads the connection string named Portal, so it points to the test database.
        File.WriteAllText(file, System.Text.Json.JsonSerializer.Serialize(new { ConnectionStrings = new { Portal = _cs } }));
        var output = new StringWriter();

        Assert.Equal(0, Program.Run(new[] { "report", "general", "2025-06-02", "2025-06-02", e.Number.ToString(), "--resume" }, Settings.Load(file), output));
        string[] lines = output.ToString().Split(Environment.NewLine);
        Assert.StartsWith("number,name,depName,dateStr,weekDayName,movEntry1,movExit1,", lines[0]);
        // Effective and extra stay 00:00 in the totals because Day sets no effective hours.
        Assert.StartsWith(e.Number + ",Ana,Produção,02/06/2025,Seg,09:00,18:00,,", lines[1]);
        Assert.Equal(new[] { "", "number,name,function,department,TotalExtraHours1,TotalExtraHours2,TotalExtraHoursSunday,TotalExtraHoursHoliday,TotalNocturnal,TotalInjustified,TotalLate,expected,efective,extra" }, lines[2..4]);
        Assert.Equal(e.Number + ",Ana,,Produção,0,0,0,0,0,0,0,08:00,00:00,00:00", lines[4]);
        // An unknown employee number returns 1 and writes the reason to the same output.
        Assert.Equal(1, Program.Run(new[] { "report", "general", "2025-06-02", "2025-06-02", "99999" }, Settings.Load(file), output));
        Assert.Contains("no employee with number 99999", output.ToString());
    }
}

public class ReportCalendarAndAbsenceRuleTests
{
    private static AbsenceWithReasonDto Absence(string code, string name, int hours, int minutes, string comments) =>
        new() { Absence = new AbsenceDto { Hours = hours, Minutes = minutes, Comments = comments }, Reason = new ReasonDto { Code = code, Name = name } };

    [Fact]
    public void AbsenceTextsTotalsAndFullDays()
    {
        var list = new List<AbsenceWithReasonDto> { Absence("CM", "Consulta", 2, 5, "dentista"), Absence("DO", "Doença", 123, 10, null) };
        // Hours are not folded into days, so 123 stays 123:10.
        Assert.Equal("Consulta - 02:05 | Doença - 123:10", AbsenceHelper.BuildAbsenceInfo(list));
        Assert.Equal("Consulta - 02:05 (dentista) | Doença - 123:10 ()", AbsenceHelper.BuildAbsenceInfo(list, true));
        Assert.Equal("CM - Consulta | DO - Doença", AbsenceHelper.BuildAbsenceInfo(list, true, true));
        Assert.Equal("Consulta | Doença", AbsenceHelper.BuildAbsenceInfo(list, false, false, true));
        // An empty list gives a single space, not an empty string.
        Assert.Equal(" ", AbsenceHelper.BuildAbsenceInfo(new List<AbsenceWithReasonDto>()));
        var rows = new DataTable();
        foreach (string column in new[] { "codereason", "reasonName", "hours", "minutes", "comments" }) rows.Columns.Add(column);
        rows.Rows.Add("CM", "Consulta", "7", "5", DBNull.Value);
        Assert.Equal("Consulta - 07:05 ()", AbsenceHelper.BuildAbsenceInfo(rows, true));
        // One day, 2 hours and 5 minutes: 1 × 24 + 2 = 26h 5min.
        Assert.Equal("26h 5min", AbsenceHelper.BuildTotalAbsenceTime(1, 2, 5));
        // With the last flag false the minutes are printed as given, even past 59.
        Assert.Equal("07:75", AbsenceHelper.BuildTotalAbsenceTime(0, 7, 75, false));

        var days = new DataTable();
        days.Columns.Add("idEmployee");
        days.Columns.Add("startOfDay", typeof(DateTime));
        days.Columns.Add("endOfDay", typeof(DateTime));
        days.Columns.Add("minWorkHours", typeof(DateTime));
        days.Rows.Add("e1", new DateTime(2025, 3, 3, 6, 0, 0), new DateTime(2025, 3, 4, 6, 0, 0), new DateTime(2000, 1, 1, 7, 30, 0));
        days.Rows.Add("e2", new DateTime(2025, 3, 3, 6, 0, 0), new DateTime(2025, 3, 4, 6, 0, 0), new DateTime(2000, 1, 1));
        var absence = new DataTable();
        foreach (string column in new[] { "idEmployee", "startDate", "discountFromExpectedHours", "hours", "minutes" }) absence.Columns.Add(column);
        int FullDay(string employee, DateTime start, bool discount, int hours, int minutes) =>
            AbsenceHelper.GetAbsenceFullDay(absence.Rows.Add(employee, start, discount, hours, minutes), days);
        DateTime nine = new DateTime(2025, 3, 3, 9, 0, 0);
        // e1 needs 07:30, so 08:00 is a full day and 07:29 is not. With discountFromExpectedHours
        // set, e1 gets 0. e2 expects 00:00, so even 0 hours is a full day. An absence on a date
        // with no day row counts as full.
        Assert.Equal(new[] { 1, 0, 0, 1, 1 }, new[] { FullDay("e1", nine, false, 8, 0), FullDay("e1", nine, false, 7, 29), FullDay("e1", nine, true, 8, 0), FullDay("e2", nine, true, 0, 0), FullDay("e1", nine.AddDays(2), false, 0, 0) });
    }

    [Fact]
    public void BusinessDaysWeeksMonthsAndWeekdays()
    {
        DateTime monday = new DateTime(2025, 3, 3);
        // Both ends count. A holiday's time of day is ignored, holidays outside the range are
        // ignored, duplicates count once, and a holiday on a Saturday removes nothing. So Monday
        // to Sunday with Wednesday twice and Saturday gives 5 − 1 = 4.
        Assert.Equal(new[] { 5, 6, 2, 0, 4, 4 }, new[] {
            BusinessCalendarHelper.BusinessDaysUntil(monday, monday.AddDays(4), Array.Empty<DateTime>()),
            BusinessCalendarHelper.BusinessDaysUntil(monday, monday.AddDays(7), Array.Empty<DateTime>()),
            BusinessCalendarHelper.BusinessDaysUntil(monday.AddDays(4), monday.AddDays(7), Array.Empty<DateTime>()),
            BusinessCalendarHelper.BusinessDaysUntil(monday.AddDays(5), monday.AddDays(6), Array.Empty<DateTime>()),
            BusinessCalendarHelper.BusinessDaysUntil(monday, monday.AddDays(4).AddHours(20), new[] { monday.AddDays(1).AddHours(12), monday.AddDays(30) }),
            BusinessCalendarHelper.BusinessDaysUntil(monday, monday.AddDays(6), new[] { monday.AddDays(2), monday.AddDays(2), monday.AddDays(5) }) });
        Assert.Throws<ArgumentException>(() => BusinessCalendarHelper.BusinessDaysUntil(monday, monday.AddDays(-1), Array.Empty<DateTime>()));
        // 1 January 2021 falls in ISO week 53 of 2020.
        Assert.Equal(new[] { 53, 10 }, new[] { BusinessCalendarHelper.GetWeekCalc(new DateTime(2021, 1, 1)), BusinessCalendarHelper.GetWeekCalc(monday) });
        Assert.Equal(new[] { "Março", "Dezembro", "" }, new[] { BusinessCalendarHelper.GetMonthText(3), BusinessCalendarHelper.GetMonthText(12), BusinessCalendarHelper.GetMonthText(13) });
        Assert.Equal(new[] { "março", "" }, new[] { BusinessCalendarHelper.GetMonthFromInt(3), BusinessCalendarHelper.GetMonthFromInt(0) });
        // Format 1 is the full name and 0 the short accented one. 2 returns empty, and the default
        // drops the accent, which is the form the report's weekDayName uses.
        Assert.Equal(new[] { "Segunda-feira", "Seg", "", "Sábado", "Sáb", "Sab" }, new[] {
            BusinessCalendarHelper.GetWeekDayName(monday, 1), BusinessCalendarHelper.GetWeekDayName(monday, 0), BusinessCalendarHelper.GetWeekDayName(monday, 2),
            BusinessCalendarHelper.GetWeekDayName(monday.AddDays(5), 1), BusinessCalendarHelper.GetWeekDayName(monday.AddDays(5), 0), BusinessCalendarHelper.GetWeekDayName(monday.AddDays(5)) });
        Assert.True(BusinessCalendarHelper.IsWeekend(monday.AddDays(6)) && !BusinessCalendarHelper.IsWeekend(monday.AddDays(4)));
    }
}
