using Microsoft.Data.SqlClient;
using track.composition;
using track.domain;
using track.domain.Entities;
using track.Tests.Support;
using Xunit;

namespace track.Tests;

/// <summary>The portal's database and the ERP databases of stubs/erp, on the stand-in.</summary>
public class ErpFixture
{
    public ErpFixture()
    {
        // An eight-character suffix per fixture keeps its ERP database names distinct.
        string id = Guid.NewGuid().ToString("N")[..8];
        Portal = new DatabaseFixture().ConnectionString;
        (Phc, Kamae, Eticadata) = ("phc" + id, "kamae" + id, "etica" + id);
        // Each ERP database is built from its script in the erp folder beside the test binaries.
        foreach (var (db, file) in new[] { (Phc, "phc"), (Kamae, "kamaegest"), (Eticadata, "eticadata") })
            TestSqlServer.RunScript(db, Path.Combine(AppContext.BaseDirectory, "erp", file + ".sql"));
        // "host,port" is the SQL Server instance form for a non-default port.
        Settings = ErpTests.SettingsFile(Portal, "127.0.0.1," + TestSqlServer.Port, Phc, Kamae, Eticadata);
    }

    public string Portal { get; }
    public string Phc { get; }
    public string Kamae { get; }
    public string Eticadata { get; }
    public Settings Settings { get; }
}

public class ErpTests : IClassFixture<ErpFixture>
{
    private readonly ErpFixture _db;

    public ErpTests(ErpFixture db)
    {
        _db = db;
    }

    /// <summary>
    /// Writes a settings file with the portal connection string and the three ERP sections. All
    /// three use the same instance and login.
    /// </summary>
    public static Settings SettingsFile(string portal, string instance, string phc, string kamae, string eticadata)
    {
        string Sql(string name, string db) => $"\"{name}\":{{\"SqlInstance\":\"{instance}\",\"SqlDatabase\":\"{db}\",\"SqlLogin\":\"sa\",\"SqlPassword\":\"x\"}}";
        string path = Path.GetTempFileName();
        File.WriteAllText(path, $"{{\"ConnectionStrings\":{{\"Portal\":\"{portal}\"}},{Sql("Phc", phc)},{Sql("KamaeGest", kamae)},{Sql("Eticadata", eticadata)}}}");
        return Settings.Load(path);
    }

    /// <summary>
    /// A non-zero exit fails the test, showing the command output.
    /// </summary>
    private string Run(params string[] args)
    {
        var output = new StringWriter();
        Assert.True(Program.Run(args, _db.Settings, output) == 0, output.ToString());
        return output.ToString();
    }

    /// <summary>
    /// Every row of the query as an array of column values, read from the named database on the
    /// test server.
    /// </summary>
    private static List<object[]> Rows(string database, string sql)
    {
        using var connection = new SqlConnection(TestSqlServer.ConnectionString(database));
        connection.Open();
        using var reader = new SqlCommand(sql, connection).ExecuteReader();
        var rows = new List<object[]>();
        while (reader.Read())
        {
            var row = new object[reader.FieldCount];
            reader.GetValues(row);
            rows.Add(row);
        }
        return rows;
    }

    private List<EmployeeDto> Employees(Logic logic, string rh) => logic.CrudService.GetByColumn<EmployeeDto>(rh, "RhEmployeeNumber");

    [Fact]
    public void PhcImportsArriveOnceSkippingInactiveAndNumberless()
    {
        // Two passes: the second reports the same read and imported counts yet creates no second
        // row, as the Single checks below show.
        for (int pass = 0; pass < 2; pass++)
        {
            Assert.Contains("read 3, imported 2", Run("phc", "import", "employees"));
            Assert.Contains("read 2, imported 2", Run("phc", "import", "tasks"));
            Assert.Contains("read 3, imported 2", Run("phc", "import", "articles"));
            Assert.Contains("read 3, imported 2", Run("phc", "import", "menus"));
            Assert.Contains("read 3, imported 2", Run("phc", "import", "canteen-employees"));
        }
        var logic = new Logic(_db.Portal);
        var ana = Assert.Single(Employees(logic, "101"));
        Assert.Equal(("Ana Costa", 1, "1000-001", new DateTime(1985, 2, 3), true), (ana.DeviceName, ana.Gender, ana.PostalCodeDecrypt, ana.DateBirthDecrypt, ana.Enable));
        Assert.Equal("-1", Assert.Single(Employees(logic, "102")).SocialSecurityDecrypt);
        // Employees 103, 104 and the numberless row are not imported.
        Assert.Empty(Employees(logic, "103").Concat(Employees(logic, "104")).Concat(Employees(logic, "0")));
        Assert.False(Assert.Single(Employees(logic, "202")).Enable);
        Assert.Contains(logic.CrudService.GetAll<AuditLogDto>(), a => a.Action == "Importação de funcionários da integração PHC" && a.OperationType == "Criação");

        var tasks = logic.CrudService.GetAll<TaskManagementDto>().OrderBy(t => t.Code).ToList();
        Assert.Equal(new[] { "OB2", "T100" }, tasks.Select(t => t.Code));
        // Every imported task is assigned the task profile.
        Assert.All(tasks, t => Assert.Equal(AppIdentifiers.idTaskManagementProfileTask, t.IdTaskManagementProfile));
        Assert.Equal("CC1", Assert.Single(logic.CrudService.GetAll<CostCenterDto>()).Code);
        Assert.Equal("M1", Assert.Single(logic.CrudService.GetAll<MachineDto>()).Code);
        Assert.Equal("S1", Assert.Single(logic.CrudService.GetAll<SectorDto>()).CodeEticadata);
        Assert.Equal(2, logic.CrudService.GetAll<CanteenMenuPlateDto>().Count(p => p.Date == new DateTime(2030, 3, 4)));
    }

    [Fact]
    public void KamaeGestImportsDepartmentsByNameAndEmployeesByNumber()
    {
        for (int pass = 0; pass < 2; pass++)
        {
            Assert.Contains("read 3, imported 2", Run("kamaegest", "import", "departments"));
            Assert.Contains("read 3, imported 2", Run("kamaegest", "import", "employees"));
        }
        var logic = new Logic(_db.Portal);
        Assert.Single(logic.CrudService.GetByColumn<DepartmentDto>("Armazém", "Name"));
        Assert.Single(logic.CrudService.GetByColumn<DepartmentDto>("Expedição", "Name"));
        var filipa = Assert.Single(logic.CrudService.GetByColumn<EmployeeDto>(301, "Number"));
        Assert.Equal(("Filipa Rocha", "301", "230000001"), (filipa.DeviceName, filipa.RhEmployeeNumber, filipa.CompanyPhoneDecrypt));
        Assert.Single(logic.CrudService.GetByColumn<EmployeeDto>(302, "Number"));
        // A KamaeGest employee with no number is not imported.
        Assert.Empty(logic.CrudService.GetByColumn<EmployeeDto>("Sem Número", "Name"));
    }

    /// <summary>Adds the entity, its unset dates (which SQL Server's datetime refuses) put at 2000-01-01.</summary>
    internal static T Add<T>(Logic logic, T entity) where T : class
    {
        // Only writable properties typed exactly DateTime are touched. Nullable DateTime?
        // properties stay as given.
        foreach (var property in typeof(T).GetProperties().Where(p => p.PropertyType == typeof(DateTime) && p.CanWrite))
            if ((DateTime)property.GetValue(entity)! == DateTime.MinValue)
                property.SetValue(entity, new DateTime(2000, 1, 1));
        Assert.True(logic.CrudService.Add(entity));
        return entity;
    }

    /// <summary>Employee 900 with an extra hour (and an ignored nocturnal one), an approved and an unapproved absence, a vacation, two work days and canteen reservations in March 2030.</summary>
    private static void PortalData(Logic logic)
    {
        // Both export tests share this fixture database, so the data is inserted only on the first
        // call.
        if (logic.CrudService.GetByColumn<EmployeeDto>(900, "Number").Count > 0)
            return;
        // Sets the MinExtraHoursToExport parameter before the exports run.
        logic.ExecuteCustom("UPDATE Parameters SET value = '1' WHERE name = 'MinExtraHoursToExport'");
        var employee = new EmployeeDto { Number = 900, Name = "Hugo Neves", RhEmployeeNumber = "900", IdDepartment = AppIdentifiers.idDepartment, Enable = true };
        var type = new TypeExtraHourDto { Code = "50", Description = "Hora extra 50%", Factor = 1.5m };
        var reason = new ReasonDto { Code = "12", Name = "Consulta", JustifiedAbsences = true, DiscountMealAllowance = true };
        var plate = new CanteenPlateDto { Name = "Arroz de pato" };
        Add(logic, employee);
        Add(logic, type);
        Add(logic, reason);
        var menuPlate = Add(logic, new CanteenMenuPlateDto { IdCanteenPlates = Add(logic, plate).Id, Date = new DateTime(2030, 3, 11) });
        var day = new DateTime(2030, 3, 4);
        foreach (var (idType, hours) in new[] { (type.IdTypeExtraHours, 2.5m), (AppIdentifiers.idTypeExtraHoursNocturnal, 3m) })
            Add(logic, new ExtraHourDto { IdEmployees = employee.IdEmployees, IdTypeExtraHours = idType, Date = day, Quantity = hours, EffectiveQuantity = hours });
        foreach (bool approved in new[] { true, false })
            Add(logic, new AbsenceDto { IdEmployees = employee.IdEmployees, Reason = reason.IdReasons, StartDate = day.AddDays(1).AddHours(9), EndDate = day.AddDays(1).AddHours(11.5), NumberDays = 1, Hours = 2, Minutes = 30, Approved = approved });
        Add(logic, new VacationDto { IdEmployees = employee.IdEmployees, StartDate = day.AddDays(14), EndDate = day.AddDays(16), NumberDays = 3, Approved = true, IdVacationsType = AppIdentifiers.idVacationsDay });
        // Meal 1 on day, meal 0 on day+1. Only the meal-0 day is marked late.
        foreach (int meal in new[] { 1, 0 })
            Add(logic, new WorkResumeDto { IdEmployee = employee.IdEmployees, Date = day.AddDays(1 - meal), Meal = meal, MinWorkHours = new DateTime(2000, 1, 1, 8, 0, 0), EfectiveWorkHours = new DateTime(2000, 1, 1, 8, 30, 0), Late = meal == 0 });
        foreach (bool canceled in new[] { false, true })
            Add(logic, new CanteenMenuReservationDto { IdCanteenMenuPlates = menuPlate.Id, IdEmployees = employee.IdEmployees, DateReservation = day, Canceled = canceled });
    }

    [Fact]
    public void PhcExportsAddThenUpdateTheSameStamps()
    {
        PortalData(new Logic(_db.Portal));
        // The first pass adds one record per export, and the second updates that same record.
        for (int pass = 0; pass < 2; pass++)
        {
            string done = pass == 0 ? ": 1 added, 0 updated, 0 failed" : ": 0 added, 1 updated, 0 failed";
            Assert.Contains("extra hours" + done, Run("phc", "export", "extra-hours", "2030-03-01", "2030-03-31", "900"));
            Assert.Contains("absences" + done, Run("phc", "export", "absences", "2030-03-01", "2030-03-31", "900"));
            Assert.Contains("vacations" + done, Run("phc", "export", "vacations", "2030-03-01", "2030-03-31", "900"));
            Assert.Contains("meal allowances" + done, Run("phc", "export", "meals", "2030-03-01", "2030-03-31", "900"));
        }
        object[] Hs(int type, string columns) => Rows(_db.Phc, $"SELECT {columns} FROM HS WHERE no = 900 AND ntipo = {type}").Single();
        Assert.Equal(new object[] { 1.5m, 1.5m, "50" }, Hs(1, "horas, factor, hshecod"));
        // The absence runs 09:00 to 11:30, 2 h 30 min, written as "02:30". Only the approved one
        // is exported.
        Assert.Equal(new object[] { "12", "02:30", true, true, 1 }, Hs(2, "tyfalta, horasfalta, just, refe, fdia"));
        Assert.Equal(new object[] { 1, 6.00m }, Hs(3, "rqtt, ere"));
        // The vacation booked at day+14..day+16 is 18–20 March, 3 days.
        Assert.Equal(new object[] { new DateTime(2030, 3, 18), new DateTime(2030, 3, 20), 3 }, Rows(_db.Phc, "SELECT datai, dataf, dias FROM FP WHERE no = 900").Single());

        // The canceled reservation is not exported.
        Assert.Contains("canteen reservations: 1 exported", Run("phc", "export", "canteen", "2030-03-01", "2030-03-31", "900"));
        Assert.Equal(new object[] { "Arroz de pato", "Activo", "Empresa" }, Rows("cantina", "SELECT ementa, dstatus, empresa FROM cmarcacoes WHERE no = '900'").Single());
        Assert.Contains(new Logic(_db.Portal).CrudService.GetAll<AuditLogDto>(), a => a.Action == "Exportação de férias para a integração PHC");
    }

    [Fact]
    public void KamaeGestAndEticadataExportsUpdateWhatTheyWroteBefore()
    {
        PortalData(new Logic(_db.Portal));
        for (int pass = 0; pass < 2; pass++)
        {
            Assert.Contains("work days: 2 written, 0 failed", Run("kamaegest", "export", "2030-03-01", "2030-03-31"));
            string etica = Run("eticadata", "export", "2030-03-01", "2030-03-31", "900");
            foreach (string what in new[] { "vacations", "absences", "extra hours" })
                Assert.Contains(what + (pass == 0 ? ": 1 added, 0 updated" : ": 0 added, 1 updated"), etica);
        }
        Assert.Equal(new object[] { 900, true }, Rows(_db.Kamae, "SELECT FuncionarioID, late FROM KamaeWorkResume ORDER BY [date] DESC")[0]);
        // Still two rows after two passes: the second pass rewrites them.
        Assert.Equal(2, Rows(_db.Kamae, "SELECT 1 FROM KamaeWorkResume").Count);
        Assert.Equal(new object[] { "Ex 2030", 3, 24.0, 1 }, Rows(_db.Eticadata, "SELECT strCodExercicio, intNumDias, fltHoras, intNumLinha FROM Proc_Grh_Ferias").Single());
        var lines = Rows(_db.Eticadata, "SELECT strTabela, fltValor, strCodAbonoDescFalta, intNumLinha FROM Proc_Grh_AbonosDescontosFaltas ORDER BY strTabela");
        // Ordered by strTabela, so AD comes before F. The absence's 2 h 30 appears as 2.5.
        Assert.Equal(new[] { new object[] { "AD", 1.5, "50", 1 }, new object[] { "F", 2.5, "12", 1 } }, lines);
    }

    [Fact]
    public void ChecksConnectOverTlsAndFailCleanlyWhenNothingListens()
    {
        foreach (string erp in new[] { "phc", "kamaegest", "eticadata" })
            Assert.Contains("connected", Run(erp, "check"));
        // An invalid month is thrown as UsageException rather than returned as an exit code.
        Assert.Equal("UsageException", Assert.ThrowsAny<Exception>(() => Run("eticadata", "export", "2030-13-01", "2030-03-31")).GetType().Name);
        // Port 1, where nothing listens. The three commands run in parallel, and each must exit 1
        // with only "cannot connect".
        var down = SettingsFile(_db.Portal, "127.0.0.1,1", "phc", "kamae", "etica");
        Parallel.ForEach(new[] { new[] { "phc", "check" }, new[] { "kamaegest", "import", "employees" }, new[] { "eticadata", "export", "2030-03-01", "2030-03-31" } }, args =>
        {
            var output = new StringWriter();
            Assert.Equal(1, Program.Run(args, down, output));
            Assert.Equal("cannot connect", output.ToString().Trim());
        });
    }
}
