using Dapper;
using Microsoft.Data.SqlClient;
using track.application.Services.Access;
using track.composition;
using track.domain;
using track.domain.Entities;
using track.Tests.Support;
using Xunit;

namespace track.Tests;

/// <summary>
/// The fixture's database is shared by every test in the class, so each test adds its own devices
/// and people with fresh numbers and resets any parameter it changes.
/// </summary>
public class AccessGrantTests : IClassFixture<DatabaseFixture>
{
    private static readonly DateTime At10 = new DateTime(2024, 6, 12, 10, 0, 0);
    /// <summary>
    /// Static so numbers stay unique across the instances xUnit creates per test. The tests use
    /// 99999 as a number nobody has, so this counter must stay below it.
    /// </summary>
    private static int _number = 100;
    private readonly string _connectionString;
    private readonly Logic _logic;
    private readonly IAccessGrantService _service;
    private readonly DeviceDto _reader;
    private readonly DeviceDto _clock;

    public AccessGrantTests(DatabaseFixture database)
    {
        _connectionString = database.ConnectionString;
        _logic = new Logic(_connectionString);
        _service = _logic.AccessGrantService;
        _reader = Add(new DeviceDto { Name = "Leitor", Type = AppIdentifiers.idDevicesType, IsAccessDevice = true, IdMovimentsDirection = AppIdentifiers.idMovimentsDirectionEntry });
        _clock = Add(new DeviceDto { Name = "Relógio", Type = AppIdentifiers.idDevicesType, IsTimeDevice = true });
    }

    private T Add<T>(T entity) where T : class
    {
        Assert.True(_logic.CrudService.Add(entity));
        return entity;
    }

    private void Sql(string sql, object param) { using var c = new SqlConnection(_connectionString); c.Execute(sql, param); }

    private void Parameter(string name, string value)
    {
        var row = _logic.CrudService.GetByColumn<ParameterDto>(name, "Name").Single();
        row.Value = value;
        _logic.CrudService.Update(row);
    }

    private AccessScheduleDto Schedule() => Add(new AccessScheduleDto { Name = "Dia", Start = new DateTime(2000, 1, 1, 8, 0, 0), Stop = new DateTime(2000, 1, 1, 18, 0, 0) });

    private EmployeeDto Employee(bool enable = true, bool assigned = true)
    {
        var employee = Add(new EmployeeDto { Name = "E", Number = ++_number, Enable = enable });
        // Without this link to the reader, the employee is the unassigned case in the denial test.
        if (assigned) Add(new UserInDeviceDto { Id_Employees = employee.IdEmployees, Id_Device = _reader.IdDevices });
        return employee;
    }

    private VisitorDto Visitor(bool active = true, bool allow = true, int master = 0)
    {
        var visitor = Add(new VisitorDto { Name = "V", Number = ++_number, Active = active, AllowAcess = allow, Master = master });
        Add(new VisitorInDeviceDto { IdVisitors = visitor.IdVisitors, IdDevices = _reader.IdDevices });
        return visitor;
    }

    /// <summary>
    /// When entry is false the door movement type is Guid.Empty.
    /// </summary>
    private static AccessGrantRequest Request(int number, DateTime date, Guid device, bool entry = false) =>
        new AccessGrantRequest { Number = number, Date = date, DeviceId = device, DoorMovementType = entry ? AppIdentifiers.idDoorMovimentTypeEntry : Guid.Empty };

    /// <summary>
    /// Gives null when no movement was stored at that exact date, which is how a dropped punch is
    /// detected.
    /// </summary>
    private MovementDto Movement(EmployeeDto employee, DateTime date) =>
        _logic.CrudService.GetByColumn<MovementDto>(employee.IdEmployees, "IdEmployee").SingleOrDefault(m => m.Date == date);

    private MovimentVisitorDto VisitorMovement(VisitorDto visitor, DateTime date) =>
        _logic.CrudService.GetByColumn<MovimentVisitorDto>(visitor.IdVisitors, "IdVisitors").Single(m => m.Date == date);

    [Fact]
    public void AnEmployeeIsGrantedInsideAScheduleThenDeniedOutsideAndByAntiPassback()
    {
        var employee = Employee();
        var schedule = Schedule();
        // The schedule runs 8:00 to 18:00 and is enabled only on 12 June 2024, the day of At10, so
        // 10:00 is inside it and 20:00 is outside.
        Sql("INSERT INTO EmployeesAccessSchedules (idEmployeesAccessSchedules, idAccessSchedules, idEmployees, day, month, year, enable) VALUES (NEWID(), @s, @e, 12, 6, 2024, 1)",
            new { s = schedule.IdAccessSchedules, e = employee.IdEmployees });

        Assert.True(_service.HasEmployeeAccess(Request(employee.Number, At10, _reader.IdDevices)));
        var granted = Movement(employee, At10);
        Assert.Equal((AppIdentifiers.idMovimentsTypeAccessGranted, AppIdentifiers.idMovimentsDirectionEntry, AppIdentifiers.idDoors), (granted.MovimentType, granted.IdMovimentsDirection, granted.IdDoor));
        Assert.StartsWith("Acesso efectuado no horário", granted.InfoString);
        Assert.Single(_logic.CrudService.GetByColumn<MovimentLogDto>(employee.IdEmployees, "IdEmployee"), log => log.Date == At10);

        Assert.False(_service.HasEmployeeAccess(Request(employee.Number, At10.AddHours(10), _reader.IdDevices)));
        Assert.Equal(AccessGrantMessages.EmployeeDeniedAtThisTime, Movement(employee, At10.AddHours(10)).InfoString);
        // The 11:00 request comes after the 10:00 grant, which was recorded with the reader's
        // entry direction, so anti-passback sees two entries in a row.
        Parameter("AntiPassbackEmployees", "1");
        try
        {
            Assert.False(_service.HasEmployeeAccess(Request(employee.Number, At10.AddHours(1), _reader.IdDevices)));
            Assert.Equal(AccessGrantMessages.SameDirection, Movement(employee, At10.AddHours(1)).InfoString);
        }
        finally
        {
            // Reset so later tests on the shared database run without anti-passback.
            Parameter("AntiPassbackEmployees", null);
        }
    }

    [Fact]
    public void EmployeesAreDeniedWhenDisabledUnassignedOrOnAHolidayVacationOrAbsence()
    {
        // The holiday falls on At10's day. The vacation covers 11 and 12 June and the absence
        // covers only the 12th.
        Add(new HolidayDto { Name = "Santo António", Day = 12, Month = 6 });
        var onVacation = Employee();
        var onAbsence = Employee();
        Add(new VacationDto { IdEmployees = onVacation.IdEmployees, StartDate = At10.Date.AddDays(-1), EndDate = At10.Date, Approved = true, DateOfProccess = At10 });
        Add(new AbsenceDto { IdEmployees = onAbsence.IdEmployees, StartDate = At10.Date, EndDate = At10.Date, Approved = true, DateOfProccess = At10 });
        // Each case turns off only the one allowance its denial needs, so that rule alone decides
        // the outcome.
        var cases = new (EmployeeDto Employee, Action<AccessGrantRequest> Set, string Info)[]
        {
            (Employee(enable: false), r => { }, AccessGrantMessages.InactiveEmployee),
            (Employee(assigned: false), r => { }, AccessGrantMessages.UnassociatedEmployeeWithDevice),
            (Employee(), r => r.AllowAccessOnHolidays = false, AccessGrantMessages.Holiday("Santo António")),
            (onVacation, r => r.AllowAccessOnVacations = false, AccessGrantMessages.EmployeeOnVacations),
            (onAbsence, r => r.AllowAccessOnAbsences = false, AccessGrantMessages.EmployeeOnAbsence),
        };
        foreach (var (employee, set, info) in cases)
        {
            var request = Request(employee.Number, At10, _reader.IdDevices);
            set(request);
            Assert.False(_service.HasEmployeeAccess(request));
            var denied = Movement(employee, At10);
            Assert.Equal((AppIdentifiers.idMovimentsTypeAccessDenied, info), (denied.MovimentType, denied.InfoString));
        }
        // An unknown number is denied, and no employee exists whose movement could be checked.
        Assert.False(_service.HasEmployeeAccess(Request(99999, At10, _reader.IdDevices)));
    }

    [Fact]
    public void TimePunchesAreClassifiedAndOnesTooCloseToAnotherDropped()
    {
        var employee = Employee();
        Add(new UserInDeviceDto { Id_Employees = employee.IdEmployees, Id_Device = _clock.IdDevices });
        // Returns the stored movement type, or Guid.Empty when the punch is denied.
        Guid Punch(DateTime at, int attState = -1, int tnaEvent = -1)
        {
            var request = Request(employee.Number, at, _clock.IdDevices);
            request.AttState = attState;
            request.TnaEvent = tnaEvent;
            return _service.HasEmployeeAccess(request) ? Movement(employee, at).MovimentType : Guid.Empty;
        }

        // With automatic analysis on, the first punch is an entry and the 12:00 punch an exit. The
        // punch 30 seconds after 10:00 is dropped and stores no movement.
        Parameter("AutomaticAnalyseMovs", "1");
        try
        {
            Assert.Equal(AppIdentifiers.idMovimentsTypeEntryWork, Punch(At10));
            Assert.Equal(Guid.Empty, Punch(At10.AddSeconds(30)));
            Assert.Null(Movement(employee, At10.AddSeconds(30)));
            Assert.Equal(AppIdentifiers.idMovimentsTypeExitWork, Punch(At10.AddHours(2)));
        }
        finally
        {
            Parameter("AutomaticAnalyseMovs", null);
        }
        // With analysis off the device state decides: 3 gives exit for break, and 1 with event 0
        // gives entry.
        Assert.Equal(AppIdentifiers.idMovimentsTypeExitForBreak, Punch(At10.AddHours(3), attState: 3));
        Assert.Equal(AppIdentifiers.idMovimentsTypeEntryWork, Punch(At10.AddHours(4), attState: 1, tnaEvent: 0));
        // Only time movements drop a time punch.
        Assert.False(_service.HasEmployeeAccess(Request(employee.Number, At10.AddHours(5), _reader.IdDevices)));
        // Only 30 seconds after the reader request, yet stored, because that request was an access
        // movement.
        Assert.NotEqual(Guid.Empty, Punch(At10.AddHours(5).AddSeconds(30)));
    }

    [Fact]
    public void DevicesAreClassifiedPerFamily()
    {
        // The device is both a time and an access device. The one Inbio row makes door 2 an
        // access-only door with EntryOrExit 1.
        AccessDeviceClassification Classify(Guid type, int tnaEvent = -1, int door = -1, Guid direction = default) =>
            AccessDeviceClassifier.Classify(new DeviceDto { Type = type, IsTimeDevice = true, IsAccessDevice = true, IdMovimentsDirection = direction },
                new AccessGrantRequest { TnaEvent = tnaEvent, DoorNumber = door },
                new[] { new DeviceInbioConfigurationDto { DoorNumber = "2", IsTimeDoor = 0, IsAccessDoor = 1, EntryOrExit = 1 } });

        var suprema = Classify(AppIdentifiers.idDevicesTypeSupremaBioEntry, tnaEvent: 0, direction: AppIdentifiers.idMovimentsDirectionEntry);
        Assert.Equal((true, false, AppIdentifiers.idMovimentsTypeEntryWork), (suprema.IsTimeMovement, suprema.IsAccessMovement, suprema.MovementType));
        var supremaAccess = Classify(AppIdentifiers.idDevicesTypeSupremaXPass, tnaEvent: 5);
        Assert.Equal((false, true), (supremaAccess.IsTimeMovement, supremaAccess.IsAccessMovement));
        var suprema2 = Classify(AppIdentifiers.idDevicesTypeSuprema2, tnaEvent: 2, direction: AppIdentifiers.idMovimentsDirectionEntry);
        // Event 2 gives an exit door movement even though the device's direction is entry.
        Assert.Equal((true, 1, AppIdentifiers.idDoorMovimentTypeExit), (suprema2.IsTimeMovement, suprema2.EntryOrExit, suprema2.DoorMovementType));
        var inbio = Classify(AppIdentifiers.idDevicesTypeZKInbio, door: 2);
        Assert.Equal((true, false, true, 1), (inbio.IsInbioOrC3, inbio.IsTimeMovement, inbio.IsAccessMovement, inbio.EntryOrExit));
        var generic = Classify(AppIdentifiers.idDevicesType, direction: AppIdentifiers.idMovimentsDirectionExit);
        Assert.Equal((true, true, AppIdentifiers.idMovimentsTypeExitWork), (generic.IsTimeMovement, generic.IsAccessMovement, generic.MovementType));
    }

    [Fact]
    public void VisitorDenialCodes()
    {
        // The expired card ran out yesterday and the early card starts tomorrow. The visitor named
        // "Sem terminal" has no link to the reader, which gives -6.
        Add(new HolidayDto { Name = "Santo António", Day = 12, Month = 6 });
        var expired = Visitor();
        Add(new VisitorCardRequisitionDto { IdVisitor = expired.IdVisitors, CardNumber = "X1", ExpiringDate = DateTime.Today.AddDays(-1) });
        var early = Visitor();
        Add(new VisitorCardRequisitionDto { IdVisitor = early.IdVisitors, CardNumber = "X2", RequisitionDate = DateTime.Today.AddDays(1), ExpiringDate = DateTime.Today.AddYears(1) });
        var other = Add(new VisitorDto { Name = "Sem terminal", Number = ++_number, Active = true, AllowAcess = true });
        var cases = new (int Number, Action<AccessGrantRequest> Set, int Code)[]
        {
            (99999, r => { }, -1),
            (Visitor(active: false).Number, r => { }, -2),
            (Visitor(allow: false).Number, r => { }, -3),
            (Visitor().Number, r => { r.AccessDoneByDoor = true; r.DoorId = Guid.NewGuid(); }, -4),
            (expired.Number, r => r.CardNumber = "X1", -5),
            (early.Number, r => r.CardNumber = "X2", -5),
            (other.Number, r => { }, -6),
            (Visitor().Number, r => r.AllowAccessOnHolidays = false, -7),
            (Visitor().Number, r => { }, -25),
            (Visitor().Number, r => r.MustCheckAccessSchedules = false, 1),
        };
        foreach (var (number, set, code) in cases)
        {
            var request = Request(number, At10, _reader.IdDevices);
            set(request);
            Assert.Equal(code, _service.HasVisitorAccess(request));
        }
        // cases[2] is the visitor not allowed access; that denial still stores a movement with
        // this text.
        Assert.Equal(AccessGrantMessages.AccessDeniedVisitor, VisitorMovement(_logic.AccessGrantStore.FindVisitor(cases[2].Number), At10).InfoString);
        // The visitor with no reader link still gets one log row.
        Assert.Single(_logic.CrudService.GetByColumn<MovimentVisitorLogDto>(other.IdVisitors, "IdVisitors"));
    }

    [Fact]
    public void VisitorGrantCodesPerScheduleKind()
    {
        // Each visitor is granted through a different kind of schedule: group 4, daily 7, time
        // zone 8, sport class 6.
        var schedule = Schedule();
        var grouped = Visitor();
        var group = Guid.NewGuid();
        Add(new GroupVisitorDto { IdGroups = group, IdVisitors = grouped.IdVisitors });
        Add(new GroupAccessScheduleDto { IdGroups = group, IdAccessSchedules = schedule.IdAccessSchedules, Date = At10.Date, Day = 12, Month = 6, Year = 2024, Enable = true });
        var daily = Visitor();
        Sql("INSERT INTO VisitorsSchedules (idVisitorsSchedules, idVisitors, visitorNumber, date, initHour, endHour) VALUES (NEWID(), @v, @n, @d, @i, @e)",
            new { v = daily.IdVisitors, n = daily.Number, d = At10.Date, i = At10.AddHours(-1), e = At10.AddHours(1) });
        var zoned = Visitor();
        var zone = Add(new TimeZoneDto { Name = "Zona A" });
        // At10, 12 June 2024, is a Wednesday, so only the Wed slot is filled.
        Add(new TimeZoneScheduleDto { IdTimeZones = zone.IdTimeZones, Wed = schedule.IdAccessSchedules });
        Add(new TimeZoneVisitorScheduleDto { IdVisitors = zoned.IdVisitors, IdDevices = _reader.IdDevices, IdTimeZones = zone.IdTimeZones, StartDate = At10.Date, EndDate = At10.Date });
        var sporty = Visitor();
        var sportClass = Add(new SportClassDto { Name = "Yoga", Enable = true, DaysWeek = "4", Start = At10.AddMinutes(10), Stop = At10.AddHours(1) });
        Add(new VisitorSportClassDto { IdVisitors = sporty.IdVisitors, IdSportClasses = sportClass.IdSportClasses, Start = At10.Date, Stop = At10.Date });

        Assert.Equal(new[] { 4, 7, 8, 6 }, new[] { grouped, daily, zoned, sporty }.Select(v => _service.HasVisitorAccess(Request(v.Number, At10, _reader.IdDevices))));
        Assert.Equal(schedule.IdAccessSchedules.ToString(), VisitorMovement(grouped, At10).IdAccessSchedules);
        Assert.Equal("Acesso efectuado no horário Zona A", VisitorMovement(zoned, At10).InfoString);
        Assert.Equal(sportClass.IdSportClasses.ToString(), VisitorMovement(sporty, At10).IdSportClasses);
        Assert.Single(_logic.CrudService.GetByColumn<SportClassEntryDto>(sporty.IdVisitors, "IdVisitors"));
    }

    [Fact]
    public void VisitorAntiPassbackSportLimitsAndBalance()
    {
        int Access(VisitorDto visitor, DateTime at, Action<AccessGrantRequest> set)
        {
            // Every request here is an entry.
            var request = Request(visitor.Number, at, _reader.IdDevices, entry: true);
            set(request);
            return _service.HasVisitorAccess(request);
        }
        var passer = Visitor();
        // A grant at 9:00 with schedule checks off records an entry, so the 10:00 entry below hits
        // anti-passback and gives -29.
        Assert.Equal(1, Access(passer, At10.AddHours(-1), r => r.MustCheckAccessSchedules = false));
        Assert.Equal(-29, Access(passer, At10, r => r.AntiPassback = true));
        // The 10:00 request falls one hour after the 9:00 grant, and with this parameter at 90 it
        // gives -31.
        Parameter("TimeToAllowVisitorAccessMovements", "90");
        try
        {
            Assert.Equal(-31, Access(passer, At10, r => { }));
        }
        finally
        {
            Parameter("TimeToAllowVisitorAccessMovements", null);
        }

        // One daily entry is allowed and the 9:00 grant already used it, hence -19.
        Add(new VisitorSportDto { IdVisitors = passer.IdVisitors, DaillyEntries = 1, StartDate = At10.Date, EndDate = At10.Date });
        Assert.Equal(-19, Access(passer, At10, r => { }));
        var outOfDates = Visitor();
        // The sport dates begin the day after At10, hence -18.
        Add(new VisitorSportDto { IdVisitors = outOfDates.IdVisitors, DaillyEntries = 1, StartDate = At10.Date.AddDays(1), EndDate = At10.Date.AddDays(9) });
        Assert.Equal(-18, Access(outOfDates, At10, r => { }));

        var schedule = Schedule();
        var profile = Add(new CardProfileDto { UnitPrice = "2" });
        var group = Guid.NewGuid();
        Add(new GroupAccessScheduleDto { IdGroups = group, IdAccessSchedules = schedule.IdAccessSchedules, Date = At10.Date, Day = 12, Month = 6, Year = 2024, Enable = true });
        VisitorCardRequisitionDto Card(string balance, CardProfileDto? cardProfile = null)
        {
            var visitor = Visitor();
            Add(new GroupVisitorDto { IdGroups = group, IdVisitors = visitor.IdVisitors });
            return Add(new VisitorCardRequisitionDto { IdVisitor = visitor.IdVisitors, CardNumber = "C" + visitor.Number, Balance = balance, IdCardProfile = (cardProfile ?? profile).IdCardProfile, ExpiringDate = DateTime.Today.AddYears(1) });
        }
        // At a unit price of 2, a balance of 5 becomes 3 with code 4. A balance of 0 gives -21 and
        // stays at 0.
        var rich = Card("5");
        var poor = Card("0");
        int Charge(VisitorCardRequisitionDto card) => Access(_logic.CrudService.Get<VisitorDto>(card.IdVisitor), At10, r => { r.HasCardControlActive = true; r.CardNumber = card.CardNumber; });
        Assert.Equal((4, -21), (Charge(rich), Charge(poor)));
        Assert.Equal(("3", "0"), (_logic.CrudService.Get<VisitorCardRequisitionDto>(rich.IdVisitorCardRequisition).Balance, _logic.CrudService.Get<VisitorCardRequisitionDto>(poor.IdVisitorCardRequisition).Balance));
        // A balance and a price written with a decimal comma.
        var comma = Card("5,5", Add(new CardProfileDto { UnitPrice = "1,5" }));
        // 5,5 minus 1,5 leaves 4, stored as "4".
        Assert.Equal((4, "4"), (Charge(comma), _logic.CrudService.Get<VisitorCardRequisitionDto>(comma.IdVisitorCardRequisition).Balance));
    }

    [Fact]
    public void TheAccessCommands()
    {
        var employee = Employee();
        var card = Add(new RfidCardDto { Number = "E" + employee.Number, Active = true });
        Add(new EmployeeRfidCardDto { IdEmployees = employee.IdEmployees, IdRfidCards = card.IdRfidCards });
        var visitor = Add(new VisitorDto { Name = "V", Number = ++_number, Active = true, AllowAcess = true, ObservationsDecrypt = "3" });
        Add(new VisitorCardRequisitionDto { IdVisitor = visitor.IdVisitors, CardNumber = "V" + visitor.Number, ExpiringDate = DateTime.Today.AddYears(1) });
        // Program.Run reads its connection string from this settings file. It returns 0 when
        // access is granted and 1 when it is denied.
        string file = Path.GetTempFileName();
        File.WriteAllText(file, "{ \"ConnectionStrings\": { \"Portal\": \"" + _connectionString + "\" } }");
        (int, string) Run(params string[] args)
        {
            var output = new StringWriter();
            return (Program.Run(args, Settings.Load(file), output), output.ToString().Trim());
        }

        string device = _reader.IdDevices.ToString(), clock = _clock.IdDevices.ToString();
        // This employee has no access schedule, so 10:00 on the reader is denied.
        Assert.Equal((1, "denied: " + AccessGrantMessages.EmployeeDeniedAtThisTime), Run("access", "employee", device, employee.Number.ToString(), "--date", "2024-06-12T10:00"));
        string at = DateTime.Today.AddHours(10).ToString("yyyy-MM-ddTHH:mm");
        Assert.Equal((0, "granted: " + AccessGrantMessages.AccessAllowed), Run("access", "employee", clock, employee.Number.ToString(), "--door", "1", "--date", at));
        // A punch too soon after it stores no movement: the earlier grant's text is not its reason.
        Assert.Equal((1, "denied"), Run("access", "employee", clock, employee.Number.ToString(), "--door", "1", "--date", at));
        // This visitor has no link to the reader, hence -6.
        Assert.Equal((1, "-6"), Run("access", "visitor", device, visitor.Number.ToString(), "--card", "V" + visitor.Number));
        Assert.Equal((1, "none today"), Run("access", "last-direction", Guid.NewGuid().ToString()));
        Assert.Equal((0, AppIdentifiers.idMovimentsDirectionEntryExit.ToString()), Run("access", "last-direction", visitor.IdVisitors.ToString()));
        Assert.Equal((0, $"Funcionário {employee.Number} {employee.IdEmployees} (opens: 1)"), Run("access", "card", card.Number));
        // The visitor's count of opens, 3, comes from ObservationsDecrypt. The employee's shows 1.
        Assert.Equal((0, $"Visitante {visitor.Number} {visitor.IdVisitors} (opens: 3)"), Run("access", "card", "V" + visitor.Number));
        Assert.Equal((1, "no such card"), Run("access", "card", "nenhum"));
        Assert.Contains("TimeBetweenMovs = 1", Run("access", "settings").Item2);
        // "x" is not a device Guid.
        Assert.ThrowsAny<Exception>(() => Run("access", "employee", "x", "1"));
    }
}
