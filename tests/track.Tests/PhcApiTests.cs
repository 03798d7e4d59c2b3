using System.Net;
using System.Net.Sockets;
using System.Text.Json.Nodes;
using PhcApiStandIn;
using track.composition;
using track.domain;
using track.domain.Entities;
using track.infrastructure.integration;
using track.Tests.Support;
using Xunit;

namespace track.Tests;

public class PhcApiTests : IClassFixture<DatabaseFixture>, IDisposable
{
    private readonly string _portal;
    private readonly string _file = Path.GetTempFileName();
    private readonly PhcApiServer _server;

    public PhcApiTests(DatabaseFixture database)
    {
        _portal = database.ConnectionString;
        // The server reads its records from this file and writes exported records back to it. The
        // test seeds employees here and later inspects the exports.
        File.WriteAllText(_file, """
            { "Employee": [
              { "pestamp": "P1", "no": 601, "nome": "Luís Matos Faria", "nasc": "1980-05-06", "sexo": "M", "sscodigo": 0, "codpost": "1000-100 Lisboa", "status": "Activo" },
              { "pestamp": "P2", "no": 602, "nome": "Marta", "sscodigo": 987654321, "status": "Inactivo" },
              { "pestamp": "P3", "no": 0, "nome": "Sem número" } ] }
            """);
        // Port 0 yields a free port. It is released before the server binds it.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        _server = new PhcApiServer(port, "track", "secret", _file);
        _server.Start();
    }

    public void Dispose() => _server.Dispose();

    private (int Code, string Output) Run(string password, params string[] args)
    {
        string settings = Path.GetTempFileName();
        // Each run writes its own settings with the given password, so a wrong password can be
        // tried against the same server.
        File.WriteAllText(settings, $"{{\"ConnectionStrings\":{{\"Portal\":\"{_portal}\"}},\"PhcApi\":{{\"Url\":\"http://127.0.0.1:{_server.Port}\",\"Login\":\"track\",\"Password\":\"{password}\"}}}}");
        var output = new StringWriter();
        return (Program.Run(args, Settings.Load(settings), output), output.ToString());
    }

    private JsonArray Records(string name) => JsonNode.Parse(File.ReadAllText(_file))![name]!.AsArray();

    [Fact]
    public void EmployeesArriveByTheirPhcNumberAndInactiveOnesDisabled()
    {
        var logic = new Logic(_portal);
        var existing = ErpTests.Add(logic, new EmployeeDto { Number = 50, Name = "Luís", RhEmployeeNumber = "601", Enable = true, IdDepartment = AppIdentifiers.idDepartment });

        // Three records are read. The one with number 0 is not imported.
        Assert.Contains("read 3, imported 2", Run("secret", "phc-api", "import", "employees").Output);

        var luis = logic.CrudService.Get<EmployeeDto>(existing.IdEmployees);
        // The match is made through RhEmployeeNumber "601", so Number 50 is kept. DeviceName takes
        // the first and last name, sscodigo 0 is stored as "-1", and only the code before the
        // locality is kept.
        Assert.Equal(("Luís Matos Faria", 50, "Luís Faria", new DateTime(1980, 5, 6), "-1", "1000-100"),
            (luis.Name, luis.Number, luis.DeviceName, luis.DateBirthDecrypt, luis.SocialSecurityDecrypt, luis.PostalCodeDecrypt));
        var marta = Assert.Single(logic.CrudService.GetByColumn<EmployeeDto>("602", "RhEmployeeNumber"));
        // The "Inactivo" status leaves the employee disabled.
        Assert.Equal((false, "987654321"), (marta.Enable, marta.SocialSecurityDecrypt));
        Assert.Empty(logic.CrudService.GetByColumn<EmployeeDto>("0", "RhEmployeeNumber"));
    }

    [Fact]
    public async Task ExportsPostThenPutTheSameStampsAndWrongCredentialsFail()
    {
        var logic = new Logic(_portal);
        var employee = ErpTests.Add(logic, new EmployeeDto { Number = 700, Name = "Nuno", RhEmployeeNumber = "700", Enable = true, IdDepartment = AppIdentifiers.idDepartment });
        var type = ErpTests.Add(logic, new TypeExtraHourDto { Code = "50", Description = "Hora extra 50%", Factor = 1.5m });
        var reason = ErpTests.Add(logic, new ReasonDto { Code = "12", Name = "Consulta", JustifiedAbsences = true });
        var day = new DateTime(2030, 3, 4);
        ErpTests.Add(logic, new ExtraHourDto { IdEmployees = employee.IdEmployees, IdTypeExtraHours = type.IdTypeExtraHours, Date = day, EffectiveQuantity = 2.5m });
        ErpTests.Add(logic, new AbsenceDto { IdEmployees = employee.IdEmployees, Reason = reason.IdReasons, StartDate = day, EndDate = day.AddDays(1), Approved = true });
        ErpTests.Add(logic, new VacationDto { IdEmployees = employee.IdEmployees, StartDate = day.AddDays(7), EndDate = day.AddDays(11), Approved = true });

        // The first pass adds each record and the second updates the same one, so exactly one
        // record of each kind remains.
        for (int pass = 0; pass < 2; pass++)
            foreach (string kind in new[] { "extra-hours", "absences", "vacations" })
            {
                var (code, output) = Run("secret", "phc-api", "export", kind, "2030-03-01", "2030-03-31", "700");
                Assert.Equal(0, code);
                Assert.Contains(pass == 0 ? ": 1 added, 0 updated, 0 failed" : ": 0 added, 1 updated, 0 failed", output);
            }

        var overtime = Assert.Single(Records("OverTime"))!;
        Assert.Equal((2.5, 50, 700), ((double)overtime["horas"]!, (int)overtime["hshecod"]!, (int)overtime["no"]!));
        var absence = Assert.Single(Records("Absence"))!;
        // An absence from 4 to 5 March counts as 2 days, with reason code 12 and justified.
        Assert.Equal((2, 12, true), ((int)absence["fdia"]!, (int)absence["tyfalta"]!, (bool)absence["just"]!));
        // 11 to 15 March counts as five days.
        Assert.Equal(5, (int)Assert.Single(Records("Vacations"))!["dias"]!);

        Assert.Equal((1, "cannot connect\n"), Run("wrong", "phc-api", "check"));
        Assert.Equal((0, "connected\n"), Run("secret", "phc-api", "check"));
        // Each instance keeps its own credentials when another is built.
        var api = new PhcApi(logic, $"http://127.0.0.1:{_server.Port}", "track", "secret");
        _ = new PhcApi(logic, $"http://127.0.0.1:{_server.Port}", "track", "wrong");
        Assert.True(await api.TestConnectionAsync());
    }
}
