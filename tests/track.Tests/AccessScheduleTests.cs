using Dapper;
using Microsoft.Data.SqlClient;
using track.application.Interfaces;
using track.composition;
using track.Tests.Support;
using Xunit;

namespace track.Tests;

public class AccessScheduleTests : IClassFixture<DatabaseFixture>
{
    private static readonly DateTime Day0 = new DateTime(2024, 3, 1);
    private readonly string _connectionString;
    private readonly IAccessRepository _repository;

    public AccessScheduleTests(DatabaseFixture database)
    {
        _connectionString = database.ConnectionString;
        _repository = new Logic(database.ConnectionString).AccessRepository;
    }

    private static DateTime Day(int day) => Day0.AddDays(day);

    /// <summary>
    /// Table and column names go into the SQL text. The key column is "id" followed by the table
    /// name.
    /// </summary>
    private void Insert(string table, string owner, Guid ownerId, string scope, Guid scopeId, int from, int to, int doors = 0, int floors = 0)
    {
        using var connection = new SqlConnection(_connectionString);
        connection.Execute($"INSERT INTO {table} (id{table}, {owner}, {scope}, startDate, endDate, doorsInBio, floorsInEc16) VALUES (@id, @ownerId, @scopeId, @start, @end, @doors, @floors)",
            new { id = Guid.NewGuid(), ownerId, scopeId, start = Day(from), end = Day(to), doors, floors });
    }

    /// <summary>The start days of the owner's rows that are not soft-deleted, in order.</summary>
    private List<int> Live(string table, string owner, Guid ownerId)
    {
        using var connection = new SqlConnection(_connectionString);
        return connection.Query<DateTime>($"SELECT startDate FROM {table} WHERE {owner} = @ownerId AND deletedAt IS NULL", new { ownerId })
            .Select(start => (start - Day0).Days).OrderBy(day => day).ToList();
    }

    public static TheoryData<string, string, string> Deletes => new()
    {
        { "TimeZonesEmployeesSchedules", "idEmployees", "idTimeZones" },
        { "TimeZonesGroupsSchedules", "idGroups", "idTimeZones" },
        { "TimeZonesVisitorsSchedules", "idVisitors", "idTimeZones" },
        { "TimeZonesEmployeesSchedules", "idEmployees", "idDevices" },
        { "TimeZonesGroupsSchedules", "idGroups", "idDevices" },
        { "TimeZonesVisitorsSchedules", "idVisitors", "idDevices" },
    };

    private Func<Guid, Guid, DateTime, DateTime, bool> Delete(string owner, string scope, int doors = 0, int floors = 0) => (owner, scope) switch
    {
        ("idEmployees", "idTimeZones") => _repository.DeleteEmployeeScheduleByTimeZone,
        ("idGroups", "idTimeZones") => _repository.DeleteGroupScheduleByTimeZone,
        ("idVisitors", "idTimeZones") => _repository.DeleteVisitorScheduleByTimeZone,
        ("idEmployees", _) => (o, s, a, b) => _repository.DeleteEmployeeScheduleByDevice(o, s, a, b, doors, floors),
        ("idGroups", _) => (o, s, a, b) => _repository.DeleteGroupScheduleByDevice(o, s, a, b, doors, floors),
        _ => (o, s, a, b) => _repository.DeleteVisitorScheduleByDevice(o, s, a, b, doors, floors),
    };

    [Theory]
    [MemberData(nameof(Deletes))]
    public void EachDeleteSoftDeletesExactlyTheRowsOverlappingTheWindow(string table, string owner, string scope)
    {
        Guid ownerId = Guid.NewGuid(), scopeId = Guid.NewGuid();
        // The window is days 10 to 20. The first four rows lie inside it, overlap its start,
        // overlap its end or enclose it, so they are deleted. Rows 1–9 and 21–30 lie outside it
        // and stay.
        foreach (var (from, to) in new[] { (12, 18), (5, 12), (15, 25), (6, 26), (1, 9), (21, 30) })
            Insert(table, owner, ownerId, scope, scopeId, from, to);
        // Another scope and another owner in the same window must survive. Only the first of these
        // shows in Live.
        Insert(table, owner, ownerId, scope, Guid.NewGuid(), 7, 17);
        Insert(table, owner, Guid.NewGuid(), scope, scopeId, 8, 18);

        Assert.True(Delete(owner, scope)(ownerId, scopeId, Day(10), Day(20)));
        Assert.Equal(new[] { 1, 7, 21 }, Live(table, owner, ownerId));
        // A second delete finds nothing left to delete and returns false.
        Assert.False(Delete(owner, scope)(ownerId, scopeId, Day(10), Day(20)));
    }

    [Theory]
    [InlineData("TimeZonesEmployeesSchedules", "idEmployees")]
    [InlineData("TimeZonesGroupsSchedules", "idGroups")]
    [InlineData("TimeZonesVisitorsSchedules", "idVisitors")]
    public void DeviceDeletesAreNarrowedByDoorsOrElseFloors(string table, string owner)
    {
        Guid ownerId = Guid.NewGuid(), device = Guid.NewGuid();
        // Start day = row number; doors and floors are bit sets.
        Insert(table, owner, ownerId, "idDevices", device, 1, 25, doors: 1);
        Insert(table, owner, ownerId, "idDevices", device, 2, 25, doors: 3);
        Insert(table, owner, ownerId, "idDevices", device, 3, 25, doors: 2);
        Insert(table, owner, ownerId, "idDevices", device, 4, 25, doors: 1, floors: 6);
        Insert(table, owner, ownerId, "idDevices", device, 5, 25, floors: 2);
        Insert(table, owner, ownerId, "idDevices", device, 6, 9, doors: 1);

        // Doors 1 matches rows 1, 2 and 4, whose door sets contain bit 1. Row 6 ends on day 9,
        // before the window.
        Assert.True(Delete(owner, "idDevices", doors: 1)(ownerId, device, Day(10), Day(20)));
        Assert.Equal(new[] { 3, 5, 6 }, Live(table, owner, ownerId));
        // With doors given, floors are ignored: row 3 goes but row 5, which has floors 2, stays.
        Assert.True(Delete(owner, "idDevices", doors: 2, floors: 2)(ownerId, device, Day(10), Day(20)));
        Assert.Equal(new[] { 3, 6 }, Live(table, owner, ownerId));
        // With neither given, every overlapping row on the device goes, including the floors-only
        // row 5.
        Assert.True(Delete(owner, "idDevices")(ownerId, device, Day(10), Day(20)));
        Assert.Equal(new[] { 6 }, Live(table, owner, ownerId));
    }

    [Fact]
    public void GroupAccessSchedulesOfATimeZoneAreSoftDeletedFromADateOn()
    {
        Guid zone = Guid.NewGuid(), other = Guid.NewGuid();
        using var connection = new SqlConnection(_connectionString);
        foreach (var (timeZone, day) in new[] { (zone, 9), (zone, 10), (zone, 40), (other, 15) })
            connection.Execute("INSERT INTO GroupsAccessSchedules (idGroupsAccessSchedules, idTimeZones, date) VALUES (@id, @timeZone, @date)",
                new { id = Guid.NewGuid(), timeZone, date = Day(day) });

        // Rows of this zone dated on or after day 10 go. Day 9 and the other zone stay.
        Assert.True(_repository.DeleteGroupAccessSchedule(zone, Day(10)));
        var live = connection.Query<DateTime>("SELECT date FROM GroupsAccessSchedules WHERE deletedAt IS NULL").Select(d => (d - Day0).Days).OrderBy(d => d);
        Assert.Equal(new[] { 9, 15 }, live);
    }
}
