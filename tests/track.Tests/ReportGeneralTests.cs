using System.Collections;
using System.Data;
using track.application.Helpers;
using track.application.Reporting;
using track.composition;
using track.domain;
using track.domain.Constants;
using track.domain.Entities;
using track.Tests.Support;
using Xunit;

namespace track.Tests;

public class ReportGeneralTests : IClassFixture<DatabaseFixture>
{
    private readonly string _cs;
    private readonly Logic _logic;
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

    private static DateTime At(int h, int m = 0) => new DateTime(2000, 1, 1, h, m, 0);

    private static string[] Col(DataTable table, string column) => table.Rows.Cast<DataRow>().Select(r => Convert.ToString(r[column])).ToArray();

    /// <summary>Adds the row, its unset times on the 2000-01-01 marker (SQL Server's datetime starts in 1753).</summary>
    private T Add<T>(T entity) where T : class
    {
        foreach (var property in typeof(T).GetProperties().Where(p => p.PropertyType == typeof(DateTime) && p.CanWrite && (DateTime)p.GetValue(entity)! == default))
            property.SetValue(entity, At(0));
        Assert.True(_logic.CrudService.Add(entity));
        return entity;
    }

    private void AddMissing<T>(Guid id, T entity) where T : class
    {
        if (_logic.CrudService.Get<T>(id) == null) Add(entity);
    }

    private EmployeeDto Employee(string department = "Produção", Guid? profile = null) =>
        Add(new EmployeeDto { Number = Interlocked.Increment(ref _number), Name = "Ana", Enable = true, IdProfile = profile, IdDepartment = Add(new DepartmentDto { Name = department }).IdDepartment });

    /// <summary>A recalculated day: expected 08:00, then the clockings given in minutes from midnight.</summary>
    private WorkResumeDto Day(EmployeeDto employee, DateTime date, Guid? schedule = null, Guid? info = null, params int[] clockings)
    {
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
        var monday = Day(e, new DateTime(2025, 3, 3), schedule, info, 540, 780, 840, 1110);
        monday.EfectiveWorkHours = monday.FullEfectiveWorkHours = At(8, 30);
        monday.ExtraHoursToDisplay = "00:30";
        Add(monday);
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
        Add(Day(e, new DateTime(2025, 3, 10), schedule, info, 1320, 1800));
        Add(Day(e, new DateTime(2025, 3, 12), schedule, info));
        Guid halfType = Add(new TypeExtraHourDto { Code = "HE1", Description = "1.ª hora", Factor = 0.5m }).IdTypeExtraHours;
        Add(new ExtraHourDto { IdEmployees = e.IdEmployees, IdTypeExtraHours = halfType, Date = new DateTime(2025, 3, 3), DateOfProccess = new DateTime(2025, 3, 3), Quantity = 1.5m, EffectiveQuantity = 1.5m });
        AddMissing(AppIdentifiers.idReasonsFault, new ReasonDto { IdReasons = AppIdentifiers.idReasonsFault, Name = "Falta injustificada" });
        Add(new AbsenceDto { IdEmployees = e.IdEmployees, Reason = AppIdentifiers.idReasonsFault, StartDate = new DateTime(2025, 3, 6, 9, 0, 0), EndDate = new DateTime(2025, 3, 6, 18, 0, 0), DateOfProccess = new DateTime(2025, 3, 6), Hours = 8 });
        Guid function = Add(new CareerFunctionDto { Name = "Operadora" }).IdCareerFunction;
        Add(new EmployeeCareerFunctionDto { IdEmployee = e.IdEmployees, IdCareerFunction = function, StartDate = DateTime.Now.AddYears(-1), EndDate = DateTime.Now.AddYears(1) });

        var t = Run(e, new DateTime(2025, 3, 3), new DateTime(2025, 3, 11), getResume: true);

        Assert.Equal(new[] { "03/03/2025", "04/03/2025", "05/03/2025", "06/03/2025", "10/03/2025" }, Col(t.Result, "dateStr"));
        DataRow first = t.Result.Rows[0];
        Assert.Equal(new object[] { "Produção", "Seg", 10, "09:00", "13:00", "14:00", "18:30", "08:00", "08:30", "00:30", "Presencial", "Normal" },
            new[] { "depName", "weekDayName", "weekCalc", "movEntry1", "movExit1", "movEntry2", "movExit2", "expectedHours", "efectiveHours", "extraHours", "extraInfo", "scheduleInfo" }.Select(c => first[c]));
        Assert.Equal(30f, first["HoursExtra"]);
        Assert.Equal("06:00*", t.Result.Rows[4]["movExit1"]);
        Assert.Equal(new[] { "00:30", "00:20" }, new[] { first["extraHours"], t.Result.Rows[1]["late"] });
        Assert.Equal(new[] { "03/03/2025" }, Col(t.Extra, "dateStr"));
        Assert.Equal(new[] { "04/03/2025" }, Col(t.Delays, "dateStr"));
        Assert.Equal(new[] { "05/03/2025" }, Col(t.Absences, "dateStr"));
        Assert.Equal(new[] { "04/03/2025", "06/03/2025" }, Col(t.Faults, "dateStr"));
        Assert.Equal(new[] { "Faltam marcações", "" }, Col(t.Faults, "absenceInfo"));
        Assert.Equal("", t.Result.Rows[1]["absenceInfo"]);
        // The presence summary covers both weeks of the period, not only the first.
        Assert.Equal(new[] { "Sem. 10: 2/3 | Sem. 11: 1/3" }, Col(t.Employees, "teleworkInfo"));
        Assert.All(new[] { t.EmpAbsences, t.EmpExtra, t.EmpDelays, t.EmpFaults }, table => Assert.Equal(1, table.Rows.Count));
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
        Add(new HolidayDto { Day = 20, Month = 3, Year = 2025, Name = "Feriado municipal" });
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
        Assert.Equal(new[] { "Seg", "Ter", "Qua", "Sex" }, Col(Run(e, new DateTime(2025, 3, 17), new DateTime(2025, 3, 23)).Result, "weekDayName"));
    }
}
