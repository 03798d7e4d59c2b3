using System.Data;
using System.Text;
using System.Text.Json;
using System.Text.RegularExpressions;
using track.composition;
using track.domain.Entities;
using track.infrastructure.reporting.PortalXtraReports;
using track.Tests.Support;
using Xunit;

namespace track.Tests;

public class PortalReportTests : IClassFixture<DatabaseFixture>, IDisposable
{
    private readonly string _connectionString;
    /// <summary>
    /// Each test instance gets its own root, which Dispose deletes.
    /// </summary>
    private readonly string _root = Directory.CreateTempSubdirectory("reports").FullName;

    public PortalReportTests(DatabaseFixture database)
    {
        _connectionString = database.ConnectionString;
    }

    public void Dispose() => Directory.Delete(_root, true);

    private (int Code, string Output, string? Html) Report(string key, string from, string to)
    {
        string settings = Path.Combine(_root, "track.json");
        // ContentRoot "content" is where the override layouts are looked up (see the override
        // test).
        File.WriteAllText(settings, JsonSerializer.Serialize(new { ConnectionStrings = new { Portal = _connectionString }, ContentRoot = "content" }));
        string html = Path.Combine(_root, "out.html");
        // Deleting the old output lets a run that writes nothing show as null HTML.
        File.Delete(html);
        var output = new StringWriter();
        int code = Program.Run(new[] { "report", key, from, to, html }, Settings.Load(settings), output);
        return (code, output.ToString(), File.Exists(html) ? File.ReadAllText(html) : null);
    }

    /// <summary>
    /// One &lt;tr&gt; is the header row.
    /// </summary>
    private static int Rows(string html) => Regex.Matches(html, "<tr>").Count - 1;

    [Fact]
    public void AuditReportHoldsThePeriodsRowsAndLabelAndAnUnknownKeyListsTheKnownOnes()
    {
        var crud = new Logic(_connectionString).CrudService;
        crud.Add(new AuditLogDto { TableName = "Employees", Action = "Update", ActionDate = new DateTime(2025, 3, 1, 0, 5, 0) });
        crud.Add(new AuditLogDto { TableName = "Moviments", Action = "Consult", ActionDate = new DateTime(2025, 3, 31, 23, 50, 0) });
        crud.Add(new AuditLogDto { TableName = "Users", Action = "Delete", ActionDate = new DateTime(2025, 4, 1) });
        // Of these, only the entries at 00:05 on 1 March and 23:50 on 31 March fall in the period.
        // The end date includes the whole last day but not midnight on 1 April.
        crud.Add(new AuditLogDto { TableName = "Zones", Action = "Create", ActionDate = new DateTime(2025, 2, 28, 23, 59, 0) });

        var (code, _, html) = Report("portal.audit", "2025-03-01", "2025-03-31");
        Assert.Equal(0, code);
        Assert.Contains("<p>01-03-2025 - 31-03-2025</p>", html);
        Assert.Equal(2, Rows(html));
        Assert.True(html.IndexOf("<td>Update</td>") < html.IndexOf("<td>Consult</td>"));
        Assert.Contains("<td>2025-03-31 23:50:00</td>", html);

        var unknown = Report("portal.nope", "2025-03-01", "2025-03-31");
        Assert.Equal(1, unknown.Code);
        Assert.Null(unknown.Html);
        // Known keys are listed one per line. "\r" is removed so the check holds whatever the
        // platform's line ending.
        Assert.Contains("portal.vacations\n", unknown.Output.Replace("\r", ""));
        Assert.Contains("portal.canteen-menu-reservation-plates-check-in", unknown.Output);
        // A date that is not yyyy-MM-dd is bad usage, not a failure.
        Assert.Equal("UsageException", Assert.ThrowsAny<Exception>(() => Report("portal.audit", "2025-13-01", "2025-03-31")).GetType().Name);
    }

    [Fact]
    public void TheOverrideLayoutWinsOverTheDefaultAndWithNeitherTheReportKeepsItsOwn()
    {
        string name = "EmployeesVacacionsXtraReport.repx";
        string overrides = Directory.CreateDirectory(Path.Combine(_root, "content", "Reporting", "PortalReports")).FullName;
        // Default layouts live in Reporting/PortalReports/Defaults beside the reporting assembly.
        string defaults = Directory.CreateDirectory(Path.Combine(Path.GetDirectoryName(typeof(PortalXtraReportBase).Assembly.Location)!, "Reporting", "PortalReports", "Defaults")).FullName;
        File.WriteAllText(Path.Combine(overrides, name), "<Report><Band><Label Text=\"Override\" /><Label Text=\"[Name]\" /></Band></Report>");
        File.WriteAllText(Path.Combine(defaults, name), "<Report><Label Text=\"Default\" /></Report>");
        try
        {
            Assert.Contains("<p>Override</p>\n<p>[Name]</p>\n</body>", Report("portal.vacations", "2025-03-01", "2025-03-31").Html);
            // The layout file applies only to portal.vacations, not to the with-department
            // variant.
            Assert.DoesNotContain("Override", Report("portal.vacations-with-department", "2025-03-01", "2025-03-31").Html);

            File.Delete(Path.Combine(overrides, name));
            Assert.Contains("<p>Default</p>", Report("portal.vacations", "2025-03-01", "2025-03-31").Html);

            File.Delete(Path.Combine(defaults, name));
            string own = Report("portal.vacations", "2025-03-01", "2025-03-31").Html;
            // With no override and no default, the report's own layout shows its class name as the
            // heading.
            Assert.Contains("<h1>PortalVacationsXtraReport</h1>\n</body>", own);

            File.WriteAllText(Path.Combine(overrides, name), "not xml");
            // An unparsable override raises an error instead of falling back.
            Assert.ThrowsAny<Exception>(() => Report("portal.vacations", "2025-03-01", "2025-03-31"));
        }
        finally
        {
            // The Defaults folder is shared through the assembly location, so its file must go
            // even when an assertion fails.
            File.Delete(Path.Combine(defaults, name));
        }
    }

    [Fact]
    public void CanteenTablesListOrCountThePeriodsReservations()
    {
        var crud = new Logic(_connectionString).CrudService;
        var employee = new EmployeeDto { Number = 7, Name = "Rita", Enable = true };
        crud.Add(employee);
        var plate = new CanteenPlateDto { Name = "Sopa" };
        crud.Add(plate);
        var menuPlate = new CanteenMenuPlateDto { IdCanteenPlates = plate.Id, Date = new DateTime(2025, 5, 7), SubmenuNumber = 1 };
        crud.Add(menuPlate);
        // A missing check-in is stored as 1900-01-01 with CheckIn false and prints as an empty
        // cell.
        CanteenMenuReservationDto Reservation(DateTime day, bool canceled, DateTime? checkIn) => new()
        {
            IdCanteenMenuPlates = menuPlate.Id, IdEmployees = employee.IdEmployees, DateReservation = day, Canceled = canceled,
            CheckIn = checkIn != null, DateCheckIn = checkIn ?? new DateTime(1900, 1, 1), CreatedAt = day.AddDays(-2).AddHours(10)
        };
        crud.Add(Reservation(new DateTime(2025, 5, 7), false, new DateTime(2025, 5, 7, 12, 31, 5)));
        crud.Add(Reservation(new DateTime(2025, 5, 7), false, null));
        crud.Add(Reservation(new DateTime(2025, 5, 7), true, null));
        crud.Add(Reservation(new DateTime(2025, 5, 12), false, null));

        string list = Report("portal.canteen-menu-reservation", "2025-05-01", "2025-05-10").Html;
        Assert.Contains("<tr><th>number</th><th>name</th><th>dateReservation</th><th>weekDay</th><th>createdAt</th><th>plates</th><th>dateCheckIn</th></tr>", list);
        // The canceled reservation is left out and 12 May is outside the period, which leaves 2
        // rows.
        Assert.Equal(2, Rows(list));
        // createdAt is two days before the reservation at 10:00, which gives 2025-05-05 10:00.
        Assert.Contains("<td>7</td><td>Rita</td><td>2025-05-07 00:00:00</td><td>Quarta-feira</td><td>2025-05-05 10:00:00</td><td>Sopa</td><td>2025-05-07 12:31:05</td>", list);
        Assert.Contains("<td>Sopa</td><td></td></tr>", list);
        // The check-in variant keeps only the reservation with a check-in.
        Assert.Equal(1, Rows(Report("portal.canteen-menu-reservation-check-in", "2025-05-01", "2025-05-10").Html));

        string dishes = Report("portal.canteen-menu-reservation-plates", "2025-05-01", "2025-05-31").Html;
        Assert.Contains("<tr><th>plate</th><th>date</th><th>weekDay</th><th>total</th></tr>", dishes);
        // Reservations are counted per plate and day: 2 uncanceled on 7 May and 1 on 12 May.
        Assert.Contains("<tr><td>Sopa</td><td>07-05-2025</td><td>Quarta-feira</td><td>2</td></tr>", dishes);
        Assert.Contains("<tr><td>Sopa</td><td>12-05-2025</td><td>Segunda-feira</td><td>1</td></tr>", dishes);
        Assert.Contains("<td>07-05-2025</td><td>Quarta-feira</td><td>1</td>", Report("portal.canteen-menu-reservation-plates-check-in", "2025-05-01", "2025-05-31").Html);
    }

    /// <summary>
    /// The data source type whose property names the rewriter matches placeholders against.
    /// </summary>
    private sealed class Row
    {
        public string Name { get; set; }
        public DateTime StartDate { get; set; }
        public decimal Total { get; set; }
        public string Line1 { get; set; }
    }

    [Fact]
    public void MailMergeRewriterUpgradesLegacyPlaceholdersOfTheDataSourceOnly()
    {
        var types = new[] { typeof(DataTable), typeof(Row) };
        // In Text, "DataReport." is dropped and the case follows the property, so "name" becomes
        // "Name". A trailing "1" is dropped when the rest names a property: "[Total1!0.00]"
        // becomes "[Total!0.00]", and "[StartDate1]" gets a date format. [Line1] is itself a
        // property, so it stays. Tag is untouched.
        Assert.Equal(
            "<L Text=\"[Name] [Name] [StartDate!dd-MM-yyyy] [Total!0.00] [Line1] [Other1] [TableName1]\" Tag=\"[DataReport.Name]\" Expression=\"[StartDate!yyyy]\" />",
            PortalReportMailMergeFieldRewriter.RewriteLayoutXml(
                "<L Text=\"[DataReport.name] [DataReport.Name1!x] [StartDate1] [Total1!0.00] [Line1] [Other1] [TableName1]\" Tag=\"[DataReport.Name]\" Expression=\"[StartDate!yyyy]\" />", types));

        byte[] unchanged = Encoding.UTF8.GetBytes("<L Text=\"[Name] [StartDate]\" Tag=\"[DataReport.Name]\" />");
        // When nothing changes, the same array instance comes back.
        Assert.Same(unchanged, PortalReportMailMergeFieldRewriter.RewriteLayoutBytes(unchanged, types));
        // Expression attributes are rewritten as well.
        Assert.Equal("<L Expression=\"[Total]\" />", Encoding.UTF8.GetString(
            PortalReportMailMergeFieldRewriter.RewriteLayoutBytes(Encoding.UTF8.GetBytes("<L Expression=\"[DataReport.Total]\" />"), types)));
    }
}
