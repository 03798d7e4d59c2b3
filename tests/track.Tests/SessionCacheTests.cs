using track.application.Models;
using track.composition;
using track.domain.Entities;
using track.domain.Enums;
using track.Tests.Support;
using Xunit;

namespace track.Tests;

/// <summary>
/// The fixture's database is shared by every test in this class, so tests must tolerate rows left
/// by the others.
/// </summary>
public class SessionCacheTests : IClassFixture<DatabaseFixture>
{
    private readonly string _connectionString;

    public SessionCacheTests(DatabaseFixture database)
    {
        _connectionString = database.ConnectionString;
    }

    [Fact]
    public void WritesThroughTheLogicUpdateDatabaseListsRowsAndTree()
    {
        var logic = new Logic(_connectionString);
        var department = new DepartmentDto { Name = "Armazém" };
        Assert.True(logic.CrudService.Add(department));
        // Add fills in the key on the DTO it is given. The lookups below rely on that key.
        Assert.NotEqual(Guid.Empty, department.IdDepartment);
        var employee = new EmployeeDto { Name = "Rita", Number = 7, IdDepartment = department.IdDepartment, Enable = true };
        Assert.True(logic.CrudService.Add(employee));
        var costCenter = new CostCenterDto { Name = "CC1" };
        Assert.True(logic.CrudService.Add(costCenter));

        // The cached lists reflect the write at once, without building a new Logic.
        Assert.Contains(logic.AuxiliarTables.Departments, d => d.IdDepartment == department.IdDepartment);
        Assert.Contains(logic.EmployeeDetails.DepartmentList, d => d.IdDepartment == department.IdDepartment);
        Assert.Contains(logic.EmployeeDetails.CostCenterList, c => c.IdCostCenter == costCenter.IdCostCenter);
        var row = Assert.Single(logic.EmployeeDetails.EmployeeList, r => r.IdEmployees == employee.IdEmployees);
        Assert.Equal("Armazém", row.Department.Name);
        // Single holds only while no other test in this class adds employees.
        var node = Assert.Single(logic.EmployeeDetails.TreeDepartmentsEmployeesList, n => n.Type == TreeChildType.Employee);
        Assert.Equal(department.IdDepartment, node.FatherId);
        Assert.True(logic.EmployeeDetails.TreeDepartmentsEmployeesList.Single(n => n.Id == department.IdDepartment).HasChildren);

        // A fresh Logic reads the same from the database.
        var reloaded = new Logic(_connectionString);
        // A separate Logic proves the write reached the database and not just the cache.
        Assert.Equal("Rita", reloaded.AuxiliarTables.Employees.Single(e => e.IdEmployees == employee.IdEmployees).Name);

        department.Name = "Logística";
        // The update goes through a separate DTO instance, yet the row fetched earlier must show
        // the new name.
        Assert.True(logic.CrudService.Update(new DepartmentDto { IdDepartment = department.IdDepartment, Name = "Logística" }));
        Assert.Equal("Logística", row.Department.Name);
        Assert.Equal("Logística", logic.CrudService.Get<DepartmentDto>(department.IdDepartment).Name);

        employee.Enable = false;
        Assert.True(logic.CrudService.Update(employee));
        // A disabled employee drops out of the tree.
        Assert.DoesNotContain(logic.EmployeeDetails.TreeDepartmentsEmployeesList, n => n.Id == employee.IdEmployees);

        // Deletes every employee whose Number is 7.
        Assert.True(logic.CrudService.DeleteByColumn<EmployeeDto>(7, "Number"));
        Assert.DoesNotContain(logic.EmployeeDetails.EmployeeList, r => r.IdEmployees == employee.IdEmployees);
        Assert.True(logic.CrudService.Delete<CostCenterDto>(costCenter.IdCostCenter));
        Assert.DoesNotContain(logic.AuxiliarTables.CostCenters, c => c.IdCostCenter == costCenter.IdCostCenter);
        Assert.Null(logic.CrudService.Get<CostCenterDto>(costCenter.IdCostCenter));
    }

    [Fact]
    public void AFailedWriteLeavesTheListsUntouched()
    {
        var logic = new Logic(_connectionString);
        var department = new DepartmentDto { Name = "Duplicado" };
        Assert.True(logic.CrudService.Add(department));
        int count = logic.AuxiliarTables.Departments.Count;

        // A duplicate key, an unknown key on update and an unknown key on delete all return false.
        // The cached count and name must stay as they were.
        Assert.False(logic.CrudService.Add(new DepartmentDto { IdDepartment = department.IdDepartment, Name = "Outro" }));
        Assert.False(logic.CrudService.Update(new DepartmentDto { IdDepartment = Guid.NewGuid(), Name = "Nenhum" }));
        Assert.False(logic.CrudService.Delete<DepartmentDto>(Guid.NewGuid()));
        Assert.Equal(count, logic.AuxiliarTables.Departments.Count);
        Assert.Equal("Duplicado", logic.AuxiliarTables.Departments.Single(d => d.IdDepartment == department.IdDepartment).Name);
    }

    [Fact]
    public void CrudServiceFiltersOrdersAndKeepsGivenKeys()
    {
        var logic = new Logic(_connectionString);
        var crud = logic.CrudService;
        Guid given = Guid.NewGuid();
        // A key supplied by the caller is kept. The other two sectors get generated keys.
        Assert.True(crud.Add(new SectorDto { IdSectors = given, Number = 30, Name = "C" }));
        Assert.True(crud.Add(new SectorDto { Number = 10, Name = "A" }));
        Assert.True(crud.Add(new SectorDto { Number = 20, Name = "B" }));
        Assert.Equal("C", crud.Get<SectorDto>(given).Name);
        Assert.Null(crud.Get<SectorDto>(Guid.NewGuid()));

        Assert.Equal(new[] { 10, 20, 30 }, crud.GetAll<SectorDto>(CrudOrderBy.Ascending("Number")).Select(s => s.Number));
        // Filters combine as AND: at least 15 and below 30 leaves only 20.
        Assert.Equal(new[] { 20 }, crud.GetByFilters<SectorDto>(new[] { CrudFilter.GreaterThanOrEqual("Number", 15), CrudFilter.LessThan("Number", 30) }).Select(s => s.Number));
        Assert.Equal(new[] { 10, 30 }, crud.GetByFilter<SectorDto>(CrudFilter.In("Name", new[] { "A", "C" }), CrudOrderBy.Ascending("Number")).Select(s => s.Number));
        // An empty In list matches no rows.
        Assert.Empty(crud.GetByFilter<SectorDto>(CrudFilter.In("Name", Array.Empty<string>())));
        // Between includes both bounds: 10 to 20 returns 10 and 20.
        Assert.Equal(new[] { 10, 20 }, crud.GetByFilter<SectorDto>(CrudFilter.Between("Number", 10, 20), CrudOrderBy.Ascending("Number")).Select(s => s.Number));
        Assert.Equal("B", crud.GetByColumns<SectorDto>(new Dictionary<string, object> { { "Number", 20 }, { "Name", "B" } }).Single().Name);
        // Only this test adds sectors, so the count of 3 depends on no other test in the class
        // doing so.
        Assert.Equal(3, crud.Count<SectorDto>());
    }
}
