using track.application.Demo;
using track.composition;
using track.domain.Entities;
using track.Tests.Support;
using Xunit;

namespace track.Tests;

public class DemoTests : IClassFixture<DatabaseFixture>
{
    private readonly string _connectionString;
    /// <summary>
    /// A temporary folder per test class instance holds the settings files it writes.
    /// </summary>
    private readonly string _root = Directory.CreateTempSubdirectory("demo").FullName;

    public DemoTests(DatabaseFixture database)
    {
        _connectionString = database.ConnectionString;
    }

    /// <summary>
    /// useDemo is written unquoted as the JSON value of Portal:UseDemo, so "true", "false" and "1"
    /// arrive as JSON literals. Null leaves the key out.
    /// </summary>
    private (int Code, string Output) Run(string useDemo, params string[] args)
    {
        string file = Path.Combine(_root, useDemo + ".json");
        File.WriteAllText(file, "{ \"ConnectionStrings\": { \"Portal\": \"" + _connectionString + "\" }" + (useDemo == null ? "" : ", \"Portal\": { \"UseDemo\": " + useDemo + " }") + " }");
        var output = new StringWriter();
        int code = Program.Run(args, Settings.Load(file), output);
        return (code, output.ToString());
    }

    /// <summary>
    /// Only employees whose id carries the demo prefix are counted. The other tables are counted
    /// whole, so a forced reseed must leave the totals unchanged.
    /// </summary>
    private Dictionary<string, int> DemoRows(Logic logic) => new()
    {
        ["employees"] = logic.CrudService.GetAll<EmployeeDto>().Count(e => e.IdEmployees.ToString().StartsWith(PortalDemoIds.Prefix(2))),
        ["movements"] = logic.CrudService.GetAll<MovementDto>().Count(),
        ["holidays"] = logic.CrudService.GetAll<HolidayDto>().Count(),
        ["resumes"] = logic.CrudService.GetAll<WorkResumeDto>().Count()
    };

    [Fact]
    public void DemoSeedsOnceADayAgainWhenForcedAndNotWhenOff()
    {
        // A missing UseDemo and UseDemo false both exit with 1 without seeding.
        Assert.Equal((1, "demo mode is off (Portal:UseDemo): nothing seeded"), (Run(null, "demo").Code, Run("false", "demo").Output.Trim()));
        var logic = new Logic(_connectionString);
        Assert.Equal(string.Empty, PortalDemoSeeder.ReadWindowDate(logic));
        Assert.Equal(0, DemoRows(logic)["employees"]);
        // An employee of the portal whose picture is stored but not named in the Photo column.
        var own = ErpTests.Add(logic, new EmployeeDto { Number = 77, Name = "Zé", Enable = true });
        ErpTests.Add(logic, new EmployeePictureDto { IdEmployee = own.IdEmployees, ImageName = "ze.jpg", ImageBytes = new byte[] { 1, 2 } });

        string today = DateTime.Today.ToString("yyyy-MM-dd");
        var seeded = Run("true", "demo");
        // Output line endings are normalised so the assertion holds on any platform.
        Assert.Equal((0, "failures: 0\nwindow date: " + today), (seeded.Code, seeded.Output.Trim().ReplaceLineEndings("\n")));
        var counts = DemoRows(logic);
        Assert.Equal(30, counts["employees"]);
        // The seed leaves the portal's own employee picture alone: still a single row with its
        // name.
        Assert.Equal("ze.jpg", Assert.Single(logic.CrudService.GetByColumn<EmployeePictureDto>(own.IdEmployees, "IdEmployee")).ImageName);

        // A row the seed rebuilds stays away until the seed is forced.
        Assert.True(logic.CrudService.Delete<HolidayDto>(PortalDemoIds.Id(15, 1)));
        // "1" is accepted as on, like true. A second run on the same day exits 0 without seeding.
        Assert.Equal((0, "already seeded today (" + today + ")"), (Run("true", "demo").Code, Run("1", "demo").Output.Trim()));
        Assert.Null(logic.CrudService.Get<HolidayDto>(PortalDemoIds.Id(15, 1)));
        Assert.Equal(0, Run("true", "demo", "--force").Code);
        // Forcing restores the deleted holiday without duplicating anything: every count matches
        // the first seed.
        Assert.Equal(counts, DemoRows(logic));

        // The statistics step: a summary per enabled employee and day, from the first day of the
        // previous month to today.
        DateTime first = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1).AddMonths(-1);
        // Both ends are inclusive. For example, with today 2024-03-15 and first 2024-02-01, the
        // difference is 43 days, so days is 44.
        int days = (DateTime.Today - first).Days + 1;
        var enabled = logic.CrudService.GetAll<EmployeeDto>().Where(e => e.Enable).Select(e => e.IdEmployees).ToHashSet();
        var resumes = logic.CrudService.GetAll<WorkResumeDto>().Where(r => enabled.Contains(r.IdEmployee) && r.Date >= first).ToList();
        Assert.Equal(enabled.Count * days, resumes.Count);
        // Employee 1 clocks every weekday of the window from 08:02 to 17:32.
        DateTime day = DateTime.Today.AddDays(-25);
        while (day.DayOfWeek is DayOfWeek.Saturday or DayOfWeek.Sunday) day = day.AddDays(-1);
        var resume = resumes.Single(r => r.IdEmployee == PortalDemoIds.Id(2, 1) && r.Date == day);
        // 08:02 to 17:32 gives 9 h 30 effective, stored as a time on 2000-01-01.
        Assert.Equal((new DateTime(2000, 1, 1, 9, 30, 0), false), (resume.EfectiveWorkHours, resume.Fault));
    }
}
