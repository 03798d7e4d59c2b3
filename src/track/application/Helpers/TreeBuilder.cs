using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using track.application.Dtos.Helpers;
using track.application.Interfaces;
using track.domain;
using track.domain.Enums;

namespace track.application.Helpers
{
    public static class TreeBuilder
    {
        /// <summary>
        /// Item1: the department tree. Item2: the departments with their visible employees (enabled,
        /// TypeOfApproval 0, 3 or 4) under them; an employee whose department is unknown goes under
        /// AppIdentifiers.idDepartment.
        /// </summary>
        public static Tuple<List<TreeDto>, List<TreeDto>> GetDepartmentsEmployeesTree(ILogicContext logic)
        {
            // The session's department list comes first, then the auxiliary tables, then an empty
            // list.
            var departments = logic.EmployeeDetails?.DepartmentList ?? logic.AuxiliarTables?.Departments ?? new List<domain.Entities.DepartmentDto>();
            // For a repeated department id the first name is kept, so ToDictionary does not throw.
            var names = departments.GroupBy(d => d.IdDepartment).ToDictionary(g => g.Key, g => g.First().Name);

            // Each call builds new nodes, so the two trees never share a node whose HasChildren is
            // set per tree.
            List<TreeDto> DepartmentNodes() => departments.Select(department => new TreeDto
            {
                Id = department.IdDepartment,
                FatherId = department.IdFather == Guid.Empty || department.IdFather == department.IdDepartment ? null : department.IdFather,
                FatherName = department.IdFather.HasValue && names.TryGetValue(department.IdFather.Value, out var father) ? father : string.Empty,
                Name = department.Name,
                Type = TreeChildType.Department
            }).ToList();

            var departmentTree = DepartmentNodes();
            var employeeTree = DepartmentNodes();
            foreach (var row in logic.EmployeeDetails?.EmployeeList ?? new List<Dtos.Aggregates.EmployeeAggregateDto>())
            {
                var employee = row.Employee;
                if (employee == null || !employee.Enable || !(employee.TypeOfApproval == 0 || employee.TypeOfApproval == 3 || employee.TypeOfApproval == 4))
                    continue;
                // The fallback id is used even when it is not in names; FatherName is then empty.
                Guid fatherId = names.ContainsKey(employee.IdDepartment) ? employee.IdDepartment : AppIdentifiers.idDepartment;
                employeeTree.Add(new TreeDto
                {
                    Id = employee.IdEmployees,
                    FatherId = fatherId,
                    FatherName = names.TryGetValue(fatherId, out var name) ? name : string.Empty,
                    Name = employee.Name,
                    Number = employee.Number.ToString(CultureInfo.InvariantCulture),
                    RhNumber = employee.RhEmployeeNumber ?? string.Empty,
                    Type = TreeChildType.Employee
                });
            }

            // HasChildren is computed per tree: a department holding only employees has children
            // only in the employee tree. Each node scans its whole tree.
            foreach (var tree in new[] { departmentTree, employeeTree })
                foreach (var node in tree)
                    node.HasChildren = tree.Any(item => item.FatherId == node.Id);
            return Tuple.Create(departmentTree, employeeTree);
        }
    }
}
