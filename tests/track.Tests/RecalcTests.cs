using System.Reflection;
using track.application.Helpers;
using track.composition;
using track.domain;
using track.domain.Entities;
using track.Tests.Support;
using Xunit;
using Status = track.domain.Entities.enums.ApiBackgroundJobStatus;

namespace track.Tests;

/// <summary>Schedules, employees and clockings written through the composed Logic.</summary>
internal static class Plans
{
    /// <summary>
    /// Times of day and durations both sit on 2000-01-01, so At(8) also means eight hours.
    /// </summary>
    public static DateTime At(int hour, int minute = 0) => new DateTime(2000, 1, 1, hour, minute, 0);

    public static ScheduleDto Schedule(Logic logic, int entry, int exit, int hours)
    {
        // Each window opens an hour before entry or exit and closes two hours after, wrapping at
        // midnight: for a 22-to-6 schedule, StopEntryHour is 00:00.
        var schedule = new ScheduleDto { Name = "S" + entry, Enabled = true, EntryHour = At(entry), ExitHour = At(exit), StartEntryHour = At(entry - 1), StopEntryHour = At((entry + 2) % 24), StartExitHour = At(exit - 1), StopExitHour = At((exit + 2) % 24), MinWorkHours = At(hours) };
        Assert.True(logic.CrudService.Add(schedule));
        return schedule;
    }

    /// <summary>A profile whose month plan gives the schedule on weekdays of that month.</summary>
    public static Guid Profile(Logic logic, ScheduleDto schedule, int year, int month)
    {
        var profile = new ProfileDto { Name = "P", Enabled = true };
        Assert.True(logic.CrudService.Add(profile));
        var plan = new MonthScheduleDto();
        for (var day = new DateTime(year, month, 1); day.Month == month; day = day.AddDays(1))
            typeof(MonthScheduleDto).GetProperty("Day" + day.Day).SetValue(plan, day.DayOfWeek is DayOfWeek.Saturday or DayOfWeek.Sunday ? AppIdentifiers.idSchedules : schedule.IdSchedules);
        Assert.True(logic.CrudService.Add(plan));
        Assert.True(logic.CrudService.Add(new ProfileMonthScheduleDto { IdProfile = profile.IdProfile, IdMonthSchedules = plan.IdMonthSchedules, Year = year, Month = month }));
        return profile.IdProfile;
    }

    public static EmployeeDto Employee(Logic logic, int number, Guid idProfile)
    {
        var employee = new EmployeeDto { Number = number, Name = "E" + number, Enable = true, IdProfile = idProfile, IdDepartment = AppIdentifiers.idDepartment };
        Assert.True(logic.CrudService.Add(employee));
        return employee;
    }

    public static void Clock(Logic logic, EmployeeDto employee, params DateTime[] times)
    {
        foreach (DateTime time in times)
            Assert.True(logic.CrudService.Add(new MovementDto { IdEmployee = employee.IdEmployees, Date = time, Day = time.Day, Month = time.Month, Year = time.Year, IsTimeMoviment = true, DateAdd = time }));
    }

    public static Dictionary<DateTime, WorkResumeDto> Resumes(Logic logic, EmployeeDto employee) =>
        logic.CrudService.GetByColumn<WorkResumeDto>(employee.IdEmployees, "IdEmployee").ToDictionary(r => r.Date);
}

public class JobQueueTests : IClassFixture<DatabaseFixture>
{
    private readonly string _connectionString;

    public JobQueueTests(DatabaseFixture database)
    {
        _connectionString = database.ConnectionString;
    }

    private static ApiBackgroundJobDto Queue(Logic logic, string employeeIds, int type = (int)enums.ApiBackgroundJobType.recalculation)
    {
        var job = new ApiBackgroundJobDto { JobType = type, EmployeeIds = employeeIds, StartDate = new DateTime(2025, 3, 3), EndDate = new DateTime(2025, 3, 3), CreatedAt = DateTime.Now };
        Assert.True(logic.CrudService.Add(job));
        return job;
    }

    private static ApiBackgroundJobDto Reload(Logic logic, ApiBackgroundJobDto job) => logic.CrudService.Get<ApiBackgroundJobDto>(job.IdApiBackgroundJob);

    [Fact]
    public void RecalcQueuesAJobThatJobsRuns()
    {
        var logic = new Logic(_connectionString);
        var employee = Plans.Employee(logic, 601, Plans.Profile(logic, Plans.Schedule(logic, 8, 17, 8), 2025, 3));
        Plans.Clock(logic, employee, new DateTime(2025, 3, 3, 8, 0, 0), new DateTime(2025, 3, 3, 17, 0, 0));
        string root = Directory.CreateTempSubdirectory("recalc").FullName;
        File.WriteAllText(Path.Combine(root, "track.json"), "{ \"ConnectionStrings\": { \"Portal\": \"" + _connectionString + "\" } }");
        var settings = Settings.Load(Path.Combine(root, "track.json"));
        string Run(params string[] args)
        {
            var output = new StringWriter();
            Program.Run(args, settings, output);
            return output.ToString();
        }

        // An unknown employee number is reported, and no job is queued for it.
        Assert.Contains("no employee with number 999", Run("recalc", "2025-03-03", "2025-03-04", "999"));
        Assert.Contains("for 1 employee(s)", Run("recalc", "2025-03-03", "2025-03-04", "601"));
        // Each "jobs" call runs one pending job, so the second finds none.
        Assert.Contains("done", Run("jobs"));
        Assert.Contains("no pending job", Run("jobs"));
        var resumes = Plans.Resumes(logic, employee);
        // Both days of the range get a resume. Clocking 8 to 17 counts 9 hours, and the 4th, with
        // no clockings, is a fault.
        Assert.Equal(new[] { new DateTime(2025, 3, 3), new DateTime(2025, 3, 4) }, resumes.Keys.OrderBy(d => d));
        Assert.Equal(9f, resumes[new DateTime(2025, 3, 3)].HoursEfectiveWork);
        Assert.True(resumes[new DateTime(2025, 3, 4)].Fault);
    }

    [Fact]
    public void JobsEndAsErrorWaitForASlotExpireAndAreClaimedOnce()
    {
        var logic = new Logic(_connectionString);
        var gate = new RecalcConcurrencyGate(1);

        // Type 9 is unsupported. " ;x;" holds no usable employee id.
        var unsupported = Queue(logic, Guid.NewGuid().ToString(), 9);
        ApiBackgroundJobProcessor.ProcessNext(logic, gate);
        var empty = Queue(logic, " ;x;");
        ApiBackgroundJobProcessor.ProcessNext(logic, gate);
        unsupported = Reload(logic, unsupported);
        empty = Reload(logic, empty);
        Assert.Equal(((int)Status.error, "Unsupported job type."), (unsupported.Status, unsupported.Error));
        Assert.Equal(((int)Status.error, "The job has no employees."), (empty.Status, empty.Error));

        // A soft-deleted pending job does not block the queue; a full gate leaves the job pending.
        var deleted = Queue(logic, Guid.NewGuid().ToString());
        deleted.DeletedAt = DateTime.Now;
        Assert.True(logic.CrudService.Update(deleted));
        var waiting = Queue(logic, Guid.NewGuid().ToString());
        // Taking the gate's only slot leaves ProcessNext unable to start the job.
        Assert.True(gate.TryEnter());
        ApiBackgroundJobProcessor.ProcessNext(logic, gate);
        Assert.Equal((int)Status.pending, Reload(logic, waiting).Status);
        gate.Exit();
        ApiBackgroundJobProcessor.ProcessNext(logic, gate);
        Assert.Equal((int)Status.done, Reload(logic, waiting).Status);
        // The slot is released once the job ends.
        Assert.Equal(0, gate.Active);

        var stale = Queue(logic, "");
        var recent = Queue(logic, "");
        // A job running for 7 hours expires, while one running for 5 hours does not, so the limit
        // lies between them.
        foreach (var (job, hours) in new[] { (stale, -7), (recent, -5) })
        {
            job.Status = (int)Status.running;
            job.StartedAt = DateTime.Now.AddHours(hours);
            Assert.True(logic.CrudService.Update(job));
        }
        ApiBackgroundJobProcessor.ProcessNext(logic, gate);
        Assert.Equal("The task exceeded the maximum running time.", Reload(logic, stale).Error);
        Assert.Equal((int)Status.running, Reload(logic, recent).Status);

        var claimed = Queue(logic, Guid.NewGuid().ToString());
        MethodInfo claim = typeof(ApiBackgroundJobProcessor).GetMethod("TryClaim", BindingFlags.NonPublic | BindingFlags.Static);
        // A claim succeeds once per job. A second claim of a running job fails, so two workers
        // cannot both run it.
        Assert.True((bool)claim.Invoke(null, new object[] { logic, claimed.IdApiBackgroundJob }));
        Assert.False((bool)claim.Invoke(null, new object[] { logic, claimed.IdApiBackgroundJob }));
        Assert.Equal((int)Status.running, Reload(logic, claimed).Status);
    }
}

public class RecalcTests : IClassFixture<DatabaseFixture>
{
    private readonly Logic _logic;

    public RecalcTests(DatabaseFixture database)
    {
        _logic = new Logic(database.ConnectionString);
    }

    private static DateTime March(int day, int hour = 0, int minute = 0) => new DateTime(2025, 3, day, hour, minute, 0);

    [Fact]
    public void EachKindOfDayGetsItsSummary()
    {
        var employee = Plans.Employee(_logic, 701, Plans.Profile(_logic, Plans.Schedule(_logic, 8, 17, 8), 2025, 3));
        // 8:10 to 12 plus 13 to 17:30 makes 8:20 worked, 10 minutes late and 20 minutes over the
        // 8-hour minimum.
        Plans.Clock(_logic, employee, March(3, 8, 10), March(3, 12), March(3, 13), March(3, 17, 30));
        // An odd number of clockings counts only the closed pair (4 hours) and flags an exception.
        Plans.Clock(_logic, employee, March(4, 8), March(4, 12), March(4, 13));
        Plans.Clock(_logic, employee, March(8, 9), March(8, 11));
        Plans.Clock(_logic, employee, March(7, 8), March(7, 10));
        var reason = new ReasonDto { Name = "Doença", DiscountMealAllowance = true };
        Assert.True(_logic.CrudService.Add(reason));
        Assert.True(_logic.CrudService.Add(new VacationDto { IdEmployees = employee.IdEmployees, StartDate = March(6), EndDate = March(6), DateOfProccess = March(1), Approved = true }));
        Assert.True(_logic.CrudService.Add(new AbsenceDto { IdEmployees = employee.IdEmployees, StartDate = March(7), EndDate = March(7), DateOfProccess = March(1), Reason = reason.IdReasons, Approved = true }));
        // This absence is not approved, so the 12th stays a fault.
        Assert.True(_logic.CrudService.Add(new AbsenceDto { IdEmployees = employee.IdEmployees, StartDate = March(12), EndDate = March(12), DateOfProccess = March(1), Reason = reason.IdReasons }));
        Assert.True(_logic.CrudService.Add(new HolidayDto { Day = 10, Month = 3, Year = 2025, Name = "F" }));
        // A closed resume keeps its comment and is not turned into a fault.
        Assert.True(_logic.CrudService.Add(new WorkResumeDto { IdEmployee = employee.IdEmployees, Date = March(11), StartOfDay = March(11), EndOfDay = March(11), Closed = true, Comments = "fechado" }));

        _logic.Core.RecalcData(new List<Guid> { employee.IdEmployees }, March(3), March(12), true);
        var r = Plans.Resumes(_logic, employee);

        var normal = r[March(3)];
        // M5 has no clocking, so it holds the base date 2000-01-01.
        Assert.Equal((March(3, 8, 10), March(3, 12), March(3, 17, 30), new DateTime(2000, 1, 1)), (normal.M1, normal.M2, normal.M4, normal.M5));
        Assert.Equal((Plans.At(8), Plans.At(8, 20), Plans.At(0, 10), Plans.At(0, 20), "00:20"), (normal.MinWorkHours, normal.EfectiveWorkHours, normal.LateTime, normal.ExtraHours, normal.ExtraHoursToDisplay));
        Assert.True(normal.Late && !normal.Fault && normal.HasExceptions == 0);
        Assert.Equal((8f, 2f), (normal.HoursExpectedWork, r[March(8)].HoursExtra));
        Assert.Equal((Plans.At(4), 1, false), (r[March(4)].EfectiveWorkHours, r[March(4)].HasExceptions, r[March(4)].Late));
        Assert.True(r[March(5)].Fault);
        Assert.True(r[March(6)].IsOnVacancies && !r[March(6)].Fault);
        Assert.True(r[March(7)].IsOnAbsences && !r[March(7)].Fault);
        Assert.Equal("Doença", r[March(7)].AbsenceDescription);
        // A worked day earns a meal, unless an approved absence's reason discounts it.
        Assert.Equal((1, 0, 0, 1), (normal.Meal, r[March(5)].Meal, r[March(7)].Meal, r[March(8)].Meal));
        Assert.Equal(Plans.At(0), normal.NightWork);
        Assert.True(r[March(12)].Fault && !r[March(12)].IsOnAbsences);
        // On a holiday there is no minimum and no fault.
        Assert.Equal((Plans.At(0), false), (r[March(10)].MinWorkHours, r[March(10)].Fault));
        // Saturday is a day off in the month plan: its clockings are extra hours.
        Assert.Equal((AppIdentifiers.idSchedules, Plans.At(2), false), (r[March(8)].IdSchedule, r[March(8)].ExtraHours, r[March(9)].Fault));
        Assert.Equal(("fechado", false), (r[March(11)].Comments, r[March(11)].Fault));
        Assert.True(_logic.Core.VerifyHolidays(March(10), employee.IdEmployees.ToString()));
        Assert.True(_logic.Core.IsEmployeeOnVacations(employee.IdEmployees.ToString(), March(6, 15), out VacationDto vacation) && vacation.Approved);
        Assert.False(_logic.Core.IsEmployeeOnVacations(employee.IdEmployees.ToString(), March(7), out _));

        // A second run updates the rows in place.
        Plans.Clock(_logic, employee, March(5, 8), March(5, 16));
        _logic.Core.RecalcData(new List<Guid> { employee.IdEmployees }, March(5), March(5), false);
        r = Plans.Resumes(_logic, employee);
        // 3 to 12 March gives 10 days. The rerun keeps the count at 10 while 8 to 16 now gives 8
        // hours.
        Assert.Equal((Plans.At(8), false, 10), (r[March(5)].EfectiveWorkHours, r[March(5)].Fault, r.Count));
    }

    [Fact]
    public void SchedulesFollowProfilePeriodsMonthPlansChangesAndNightWindows()
    {
        ScheduleDto day = Plans.Schedule(_logic, 8, 17, 8), night = Plans.Schedule(_logic, 22, 6, 8), other = Plans.Schedule(_logic, 10, 18, 7);
        night.CountAsNightHours = true;
        Assert.True(_logic.CrudService.Update(night));
        Guid dayProfile = Plans.Profile(_logic, day, 2025, 4), nightProfile = Plans.Profile(_logic, night, 2025, 4);
        var employee = Plans.Employee(_logic, 702, dayProfile);
        // From 10 April the night profile replaces the employee's own day profile.
        Assert.True(_logic.CrudService.Add(new EmployeeProfileDto { IdEmployee = employee.IdEmployees, IdProfile = nightProfile, DataInit = new DateTime(2025, 4, 10), DataEnd = new DateTime(2025, 4, 30) }));
        // Only the change with Status 1 applies. The Status 0 change on the 7th keeps the day
        // schedule.
        Assert.True(_logic.CrudService.Add(new ScheduleChangeDto { IdEmployee = employee.IdEmployees, Date = new DateTime(2025, 4, 8), IdScheduleAfter = other.IdSchedules, Status = 1 }));
        Assert.True(_logic.CrudService.Add(new ScheduleChangeDto { IdEmployee = employee.IdEmployees, Date = new DateTime(2025, 4, 7), IdScheduleAfter = other.IdSchedules, Status = 0 }));

        var schedules = _logic.Core.GetSchedulesDictionary(employee.IdEmployees, new DateTime(2025, 4, 4), new DateTime(2025, 4, 11, 23, 59, 59));
        // 4 to 11 April gives eight days. The weekend days 5 and 6 carry no schedule.
        Assert.Equal(8, schedules.Count);
        Assert.Equal(new[] { day.IdSchedules, Guid.Empty, Guid.Empty, day.IdSchedules, other.IdSchedules, day.IdSchedules, night.IdSchedules, night.IdSchedules },
            schedules.OrderBy(s => s.Key).Select(s => s.Value.IdSchedules));
        Assert.False(schedules[new DateTime(2025, 4, 5)].EmployeeHasSchedule);
        // The changed day uses the other schedule's 7-hour minimum. A day schedule ends at
        // 23:59:59.
        Assert.Equal((Plans.At(7), new DateTime(2025, 4, 8, 23, 59, 59)), (schedules[new DateTime(2025, 4, 8)].MinWorkHours, schedules[new DateTime(2025, 4, 8)].EndOfDay));
        // The night day runs from 21:00, an hour before entry, to 08:00 next day, two hours after
        // the 06:00 exit.
        Assert.Equal((new DateTime(2025, 4, 10, 21, 0, 0), new DateTime(2025, 4, 11, 8, 0, 0)), (schedules[new DateTime(2025, 4, 10)].StartOfDay, schedules[new DateTime(2025, 4, 10)].EndOfDay));

        // Friday's night shift ends on Saturday morning: it counts on Friday only.
        Plans.Clock(_logic, employee, new DateTime(2025, 4, 11, 22, 5, 0), new DateTime(2025, 4, 12, 6, 35, 0));
        _logic.Core.RecalcData(new List<Guid> { employee.IdEmployees }, new DateTime(2025, 4, 11), new DateTime(2025, 4, 12), true);
        var r = Plans.Resumes(_logic, employee);
        // 22:05 to 06:35 gives 8:30 worked, 5 minutes late, and all of it as night work because
        // CountAsNightHours is set.
        Assert.Equal((Plans.At(8, 30), Plans.At(0, 5), Plans.At(8, 30)), (r[new DateTime(2025, 4, 11)].EfectiveWorkHours, r[new DateTime(2025, 4, 11)].LateTime, r[new DateTime(2025, 4, 11)].NightWork));
        Assert.Equal(new DateTime(2000, 1, 1), r[new DateTime(2025, 4, 12)].M1);
    }
}
