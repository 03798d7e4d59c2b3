using ClosedXML.Excel;
using track.application.Logic.ImportExport;
using track.composition;
using track.domain;
using track.domain.Entities;
using track.Tests.Support;
using Xunit;

namespace track.Tests;

public class ExcelImportTests : IClassFixture<DatabaseFixture>
{
    private readonly string _connectionString;
    private readonly Settings _settings;

    public ExcelImportTests(DatabaseFixture database)
    {
        _connectionString = database.ConnectionString;
        // This settings file holds only the portal connection string.
        string path = Path.GetTempFileName();
        File.WriteAllText(path, "{\"ConnectionStrings\":{\"Portal\":\"" + _connectionString + "\"}}");
        _settings = Settings.Load(path);
    }

    private (int Code, string Output) Run(params string[] args)
    {
        var output = new StringWriter();
        return (Program.Run(args, _settings, output), output.ToString());
    }

    /// <summary>Adds the rows below the first worksheet's header row of the workbook and saves it.</summary>
    private static string Fill(string template, params object[][] rows)
    {
        using var workbook = new XLWorkbook(template);
        var sheet = workbook.Worksheets.First();
        // Data starts on sheet row 2, below the header. Cells are 1-based.
        for (int r = 0; r < rows.Length; r++)
            for (int c = 0; c < rows[r].Length; c++)
                sheet.Cell(r + 2, c + 1).Value = XLCellValue.FromObject(rows[r][c]);
        string path = Path.GetTempFileName() + ".xlsx";
        workbook.SaveAs(path);
        return path;
    }

    private static object[] Wide(object number, string name, string locality, string department)
    {
        // A 35-column TOConline row: number, name, SS, NIF, locality in column 19, department in
        // the last column (AI).
        var row = Enumerable.Repeat<object>("", 35).ToArray();
        (row[0], row[1], row[2], row[3], row[18], row[34]) = (number, name, "SS" + number, "NIF" + number, locality, department);
        return row;
    }

    [Fact]
    public void TOConlineAddsAndUpdatesByNumberAsTheSwitchesAllow()
    {
        var logic = new Logic(_connectionString);
        var city = new CityDto { Name = "Braga" };
        var department = new DepartmentDto { Name = "Vendas" };
        logic.CrudService.Add(city);
        logic.CrudService.Add(department);
        logic.CrudService.Add(new EmployeeDto { Number = 501, Name = "Ana", IdDepartment = AppIdentifiers.idDepartment, Enable = true });

        string template = Path.GetTempFileName() + ".xlsx";
        Assert.Equal(0, Run("template", "toconline", template).Code);
        var preview = IntegrationTOConlinePortalImport.LoadPreview(template);
        // The template's last column is AI, headed "Departamento".
        Assert.Equal((35, "AI", "Departamento"), (preview.Columns.Count, preview.Columns[34].ColumnName, preview.Rows[0][34]));

        // Rows: 501 exists, 502 is new, "12.0" is a number written as text, and 503 has no name.
        string file = Fill(template, Wide(501, "Ana Nova", "Braga", "Vendas"), Wide(502, "Bruno Carvalho", "", ""), Wide("12.0", "Doze", "", ""), Wide(503, "", "", ""));
        // --update only changes existing employees, so 502 is not added. Locality and department
        // names are resolved to their ids.
        var updated = Run("import", "toconline", file, "--update");
        Assert.True(updated.Output.Contains("employees imported: 1"), updated.Output);
        Assert.Empty(logic.CrudService.GetByColumn<EmployeeDto>(502, "Number"));
        var ana = logic.CrudService.GetByColumn<EmployeeDto>(501, "Number").Single();
        Assert.Equal(("Ana Nova", "SS501", city.IdCity, department.IdDepartment), (ana.Name, ana.SocialSecurityDecrypt, ana.City, ana.IdDepartment));

        // --add only adds, so of the rows only 502 is imported.
        var added = Run("import", "toconline", file, "--add");
        Assert.True(added.Output.Contains("employees imported: 1"), added.Output);
        var bruno = logic.CrudService.GetByColumn<EmployeeDto>(502, "Number").Single();
        // DeviceName keeps the first ten characters of the name. A blank department, locality or
        // nationality falls back to the default id.
        Assert.Equal(("Bruno Carv", AppIdentifiers.idDepartment, AppIdentifiers.idCity, AppIdentifiers.idNationality, "NIF502"),
            (bruno.DeviceName, bruno.IdDepartment, bruno.City, bruno.Nationality, bruno.FiscalNumberDecrypt));
        // Adding an employee also creates its vacation resume for the current year.
        Assert.Single(logic.CrudService.GetByColumn<VacationResumeDto>(bruno.IdEmployees, "IdEmployee"), r => r.Year == DateTime.Now.Year);

        // With neither switch, both 501 and 502 are imported, and 502 is updated, not added again.
        Assert.Contains("employees imported: 2", Run("import", "toconline", file).Output);
        Assert.Single(logic.CrudService.GetByColumn<EmployeeDto>(502, "Number"));

        // A sheet without a header: its first row is an employee too.
        using (var workbook = new XLWorkbook())
        {
            var sheet = workbook.AddWorksheet("Folha1");
            (sheet.Cell(1, 1).Value, sheet.Cell(1, 2).Value, sheet.Cell(2, 1).Value, sheet.Cell(2, 2).Value) = (506, "Sem Cabeçalho", 507, "Segunda Linha");
            workbook.SaveAs(file);
        }
        var headless = Run("import", "toconline", file, "--add");
        Assert.True(headless.Output.Contains("2 rows read") && headless.Output.Contains("employees imported: 2"), headless.Output);
    }

    [Fact]
    public void VacationsBookTheirTypeReportBadRowsAndFollowTheResume()
    {
        var logic = new Logic(_connectionString);
        var employee = new EmployeeDto { Number = 601, Name = "Carla", IdDepartment = AppIdentifiers.idDepartment, YearVacationDays = 22, Enable = true };
        logic.CrudService.Add(employee);
        logic.CrudService.Add(new HolidayDto { Name = "Feriado", Day = 8, Month = 3, Year = 2030, HolidayCity = AppIdentifiers.idCity });

        string template = Path.GetTempFileName() + ".xlsx";
        Run("template", "vacations", template);
        // Quantity can be 1, "0,5" or "0.5". The period is M, T, lower-case t or empty.
        string file = Fill(template,
            new object[] { 601, new DateTime(2030, 3, 4), 1 },
            new object[] { 601, "2030-03-05", "0,5", "" },
            new object[] { 601, "2030-03-06", 0.5, "t" },
            new object[] { 601, "2030-03-07", "0.5", "M" },
            new object[] { 999, "2030-03-11", 1 },
            new object[] { 601, "não é data", 1 },
            new object[] { 601, "2030-03-11", "x" },
            new object[] { 601, "2030-03-11", 2 },
            new object[] { 601, "2030-03-04", 1 },
            new object[] { 601, "2030-03-08", 1 },
            new object[] { 601, "2030-03-09", 0.5, "M" });
        var (code, output) = Run("import", "vacations", file);

        // The exit code is 1 because rows were refused, although four were imported.
        Assert.Equal(1, code);
        Assert.Contains("vacations imported: 4", output);
        Assert.Contains("Férias — Excel", output);
        // Refused rows are listed under their sheet row numbers (the header is row 1).
        Assert.Contains("funcionário não encontrado (nº linha): 6", output);
        Assert.Contains("data inválida (nº linha): 7", output);
        Assert.Contains("quantidade inválida — use 1 ou 0,5 (nº linha): 8", output);
        Assert.Contains("período inválido — use M, T ou vazio para meio dia (nº linha): 9", output);
        Assert.Contains("10: Já existem férias marcadas de 04/03/2030", output);
        // 2030-03-08 is a holiday of the default city. 2030-03-09 is a Saturday.
        Assert.Contains("11: O período não tem dias úteis", output);
        Assert.Contains("12: O período não tem dias úteis", output);

        var types = logic.CrudService.GetByColumn<VacationDto>(employee.IdEmployees, "IdEmployees").OrderBy(v => v.StartDate).Select(v => v.IdVacationsType);
        // An empty period on a half day books a morning. "t" books an afternoon.
        Assert.Equal(new[] { AppIdentifiers.idVacationsDay, AppIdentifiers.idVacationsMorning, AppIdentifiers.idVacationsAfternoon, AppIdentifiers.idVacationsMorning }, types);
        var resume = logic.CrudService.GetByColumn<VacationResumeDto>(employee.IdEmployees, "IdEmployee").Single(r => r.Year == 2030);
        Assert.Equal((22, 3), (resume.Total, resume.Used));
    }
}
