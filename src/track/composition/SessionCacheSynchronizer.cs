/*
 * Keeps in-memory session caches in step with successful database writes. SessionCacheCrudService
 * wraps an ICrudService, passes every read straight through, and after a successful Add, Update or
 * Delete calls the matching Apply method on SessionCacheSynchronizer. The synchronizer finds each
 * cached list for the entity type: the List<T> property on Logic.AuxiliarTables plus a matching
 * list on Logic.EmployeeDetails. It adds, patches in place or removes items by a key found through
 * reflection. It then refreshes derived views such as employee aggregate rows, the department and
 * employee tree, and Logic's own refresh methods, logging any failure instead of rethrowing it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using System.Linq;
using System.Reflection;
using track.application.Dtos.Aggregates;
using track.application.Dtos.Helpers;
using track.application.Helpers;
using track.application.Interfaces;
using track.application.Models;
using track.domain;
using track.domain.Entities;
using track.domain.Enums;
using track.infrastructure.logging;

namespace track.composition
{
    /// <summary>
    /// Decorator over ICrudService. Each write goes to the inner service first, and the cache is
    /// touched only when that call returns true, so a rejected write leaves the caches unchanged.
    /// </summary>
    internal sealed class SessionCacheCrudService : ICrudService
    {
        private readonly ICrudService _inner;
        private readonly SessionCacheSynchronizer _synchronizer;

        public SessionCacheCrudService(ICrudService inner, SessionCacheSynchronizer synchronizer)
        {
            _inner = inner;
            _synchronizer = synchronizer;
        }

        public IEnumerable<T> GetAll<T>() where T : class
        {
            return _inner.GetAll<T>();
        }

        public IEnumerable<T> GetAll<T>(params CrudOrderBy[] orderBy) where T : class
        {
            return _inner.GetAll<T>(orderBy);
        }

        public int Count<T>() where T : class
        {
            return _inner.Count<T>();
        }

        public T Get<T>(object id) where T : class
        {
            return _inner.Get<T>(id);
        }

        public bool Add<T>(T entity) where T : class
        {
            var added = _inner.Add(entity);
            if (added) _synchronizer.ApplyAdd(entity);
            return added;
        }

        public bool Update<T>(T entity) where T : class
        {
            var updated = _inner.Update(entity);
            if (updated) _synchronizer.ApplyUpdate(entity);
            return updated;
        }

        /// <summary>
        /// Only the id reaches the synchronizer, so cached items are matched by their reflected key
        /// property rather than by reference.
        /// </summary>
        public bool Delete<T>(Guid id) where T : class
        {
            var deleted = _inner.Delete<T>(id);
            if (deleted) _synchronizer.ApplyDelete<T>(id);
            return deleted;
        }

        public bool DeleteByColumn<T>(object value, string columnName) where T : class
        {
            var deleted = _inner.DeleteByColumn<T>(value, columnName);
            if (deleted) _synchronizer.ApplyDeleteByColumn<T>(value, columnName);
            return deleted;
        }

        /// <summary>
        /// The same conditions dictionary goes to both the inner service and the synchronizer,
        /// which matches it against cached items by property name.
        /// </summary>
        public bool DeleteByColumns<T>(Dictionary<string, object> conditions) where T : class
        {
            var deleted = _inner.DeleteByColumns<T>(conditions);
            if (deleted) _synchronizer.ApplyDeleteByColumns<T>(conditions);
            return deleted;
        }

        public List<T> GetByColumn<T>(object value, string columnName) where T : class
        {
            return _inner.GetByColumn<T>(value, columnName);
        }

        public List<T> GetByColumn<T>(object value, string columnName, params CrudOrderBy[] orderBy) where T : class
        {
            return _inner.GetByColumn<T>(value, columnName, orderBy);
        }

        public List<T> GetByColumns<T>(Dictionary<string, object> conditions) where T : class
        {
            return _inner.GetByColumns<T>(conditions);
        }

        public List<T> GetByColumns<T>(Dictionary<string, object> conditions, params CrudOrderBy[] orderBy) where T : class
        {
            return _inner.GetByColumns<T>(conditions, orderBy);
        }

        public List<T> GetByFilter<T>(CrudFilter filter) where T : class
        {
            return _inner.GetByFilter<T>(filter);
        }

        public List<T> GetByFilter<T>(CrudFilter filter, params CrudOrderBy[] orderBy) where T : class
        {
            return _inner.GetByFilter<T>(filter, orderBy);
        }

        public List<T> GetByFilters<T>(IEnumerable<CrudFilter> filters) where T : class
        {
            return _inner.GetByFilters<T>(filters);
        }

        public List<T> GetByFilters<T>(IEnumerable<CrudFilter> filters, params CrudOrderBy[] orderBy) where T : class
        {
            return _inner.GetByFilters<T>(filters, orderBy);
        }
    }

    /// <summary>
    /// Applies one write to every cache that holds its entity type, then to the views built from
    /// those caches. It reads and writes state owned by Logic and keeps no entities of its own.
    /// </summary>
    internal sealed class SessionCacheSynchronizer
    {
        private readonly Logic _logic;
        /// <summary>
        /// Greater than zero while Apply is running. Any Apply reached during that time, for
        /// example through a Logic refresh that writes again through the wrapper, returns at once
        /// instead of recursing.
        /// </summary>
        private int _depth;

        public SessionCacheSynchronizer(Logic logic)
        {
            _logic = logic;
        }

        public void ApplyAdd<T>(T entity) where T : class
        {
            Apply(SessionCacheWrite.Add, entity, Guid.Empty, null);
        }

        public void ApplyUpdate<T>(T entity) where T : class
        {
            Apply(SessionCacheWrite.Update, entity, Guid.Empty, null);
        }

        public void ApplyDelete<T>(Guid id) where T : class
        {
            Apply<T>(SessionCacheWrite.Delete, null, id, null);
        }

        public void ApplyDeleteByColumn<T>(object value, string columnName) where T : class
        {
            // A single column is wrapped in a one-entry dictionary so that both column-delete
            // forms share the DeleteByColumn path and MatchesAll.
            Apply<T>(SessionCacheWrite.DeleteByColumn, null, Guid.Empty, new Dictionary<string, object> { { columnName, value } });
        }

        public void ApplyDeleteByColumns<T>(Dictionary<string, object> conditions) where T : class
        {
            Apply<T>(SessionCacheWrite.DeleteByColumn, null, Guid.Empty, conditions);
        }

        private void Apply<T>(SessionCacheWrite write, T entity, Guid deletedId, Dictionary<string, object> deleteMatch) where T : class
        {
            // Nothing happens during a nested call, before the auxiliary tables are loaded, or for
            // a type with no List<T> property on AuxiliarTablesDto. The last guard also skips
            // derived syncing, so employee rows update only if that DTO has a List<EmployeeDto>.
            if (_depth > 0 || _logic.AuxiliarTables == null || !AuxiliarListProperties.ContainsKey(typeof(T))) return;

            _depth++;
            try
            {
                foreach (var list in EnumerateLists<T>())
                {
                    SyncList(list, write, entity, deletedId, deleteMatch);
                }

                // Runs after every list is updated, so lookups such as FindDepartment already see
                // the new or changed entity.
                SyncDerived(write, entity, deletedId, deleteMatch);
            }
            catch (Exception ex)
            {
                AppLog.Log.Error("Session cache sync failed for " + typeof(T).Name + ".", ex);
            }
            finally
            {
                _depth--;
            }
        }

        /// <summary>
        /// List&lt;T&gt; does not override Equals, so the HashSet compares lists by reference. If
        /// EmployeeDetails exposes the same instance as AuxiliarTables, the list is synced once and
        /// an Add does not append the entity twice.
        /// </summary>
        private IEnumerable<List<T>> EnumerateLists<T>() where T : class
        {
            var seen = new HashSet<List<T>>();
            var auxiliar = GetOrCreateAuxiliarList<T>();
            if (auxiliar != null && seen.Add(auxiliar))
            {
                yield return auxiliar;
            }

            foreach (var sibling in GetSiblingLists<T>())
            {
                if (sibling != null && seen.Add(sibling))
                {
                    yield return sibling;
                }
            }
        }

        /// <summary>
        /// A null auxiliary list is replaced with a new empty one, so the first Add to a table that
        /// was never loaded still seeds the cache. This runs lazily, when EnumerateLists is first
        /// iterated.
        /// </summary>
        private List<T> GetOrCreateAuxiliarList<T>() where T : class
        {
            PropertyInfo property;
            if (!AuxiliarListProperties.TryGetValue(typeof(T), out property)) return null;

            var list = property.GetValue(_logic.AuxiliarTables) as List<T>;
            if (list != null) return list;

            list = new List<T>();
            property.SetValue(_logic.AuxiliarTables, list);
            return list;
        }

        /// <summary>
        /// Maps each supported type to one list on EmployeeDetails. The "as List&lt;T&gt;" cast
        /// yields null when the property's type differs, and that list is then skipped. Types with
        /// no branch get no sibling list.
        /// </summary>
        private IEnumerable<List<T>> GetSiblingLists<T>() where T : class
        {
            var details = _logic.EmployeeDetails;
            if (details == null) yield break;

            if (typeof(T) == typeof(DepartmentDto))
            {
                var departments = details.DepartmentList as List<T>;
                if (departments != null) yield return departments;
                yield break;
            }

            if (typeof(T) == typeof(DeviceDto))
            {
                var devices = details.DeviceList as List<T>;
                if (devices != null) yield return devices;
                yield break;
            }

            if (typeof(T) == typeof(ReasonDto))
            {
                var reasons = details.ReasonList as List<T>;
                if (reasons != null) yield return reasons;
                yield break;
            }

            if (typeof(T) == typeof(SectorDto))
            {
                var sectors = details.SectorList as List<T>;
                if (sectors != null) yield return sectors;
                yield break;
            }

            if (typeof(T) == typeof(ScaleServiceDto))
            {
                var scaleServices = details.ScaleServiceList as List<T>;
                if (scaleServices != null) yield return scaleServices;
                yield break;
            }

            if (typeof(T) == typeof(TaskManagementDto))
            {
                var taskManagements = details.TaskManagementList as List<T>;
                if (taskManagements != null) yield return taskManagements;
                yield break;
            }

            if (typeof(T) == typeof(CostCenterDto))
            {
                var costCenters = details.CostCenterList as List<T>;
                // The cost-center list is skipped when it is the same instance as the auxiliary
                // one. EnumerateLists would also drop it by reference.
                if (costCenters != null && !ReferenceEquals(costCenters, _logic.AuxiliarTables.CostCenters)) yield return costCenters;
            }
        }

        private static void SyncList<T>(List<T> list, SessionCacheWrite write, T entity, Guid deletedId, Dictionary<string, object> deleteMatch) where T : class
        {
            if (write == SessionCacheWrite.Delete)
            {
                // If T has no Guid key, GetKey returns Guid.Empty for every item. Removal then
                // depends only on whether deletedId is also empty.
                list.RemoveAll(item => GetKey(item) == deletedId);
                return;
            }

            if (write == SessionCacheWrite.DeleteByColumn)
            {
                // An empty dictionary returns here because MatchesAll is true for empty conditions
                // and would clear the whole list.
                if (deleteMatch == null || deleteMatch.Count == 0) return;
                list.RemoveAll(item => MatchesAll(item, deleteMatch));
                return;
            }

            if (entity == null) return;
            // An Add or Update that carries a DeletedAt value is treated as a removal by key, so
            // soft-deleted rows never stay in the cache.
            if (IsSoftDeleted(entity))
            {
                var removedId = GetKey(entity);
                list.RemoveAll(item => GetKey(item) == removedId);
                return;
            }

            var key = GetKey(entity);
            // The key != Guid.Empty test means an entity with no key never matches an item. Every
            // Add or Update then appends it again. For example, two updates of a keyless item
            // leave two copies.
            var index = list.FindIndex(item => GetKey(item) == key && key != Guid.Empty);
            if (index < 0)
            {
                list.Add(entity);
            }
            else if (!ReferenceEquals(list[index], entity))
            {
                CopyProperties(entity, list[index]);
            }
        }

        /// <summary>
        /// Only the listed types have derived views. For deletes the entity is null, so the
        /// department and city handlers get null.
        /// </summary>
        private void SyncDerived<T>(SessionCacheWrite write, T entity, Guid deletedId, Dictionary<string, object> deleteMatch) where T : class
        {
            if (typeof(T) == typeof(EmployeeDto))
            {
                SyncEmployeeDerived(write, entity as EmployeeDto, deletedId, deleteMatch);
                return;
            }

            if (typeof(T) == typeof(DepartmentDto))
            {
                SyncDepartmentDerived(entity as DepartmentDto);
                return;
            }

            if (typeof(T) == typeof(CityDto))
            {
                SyncCityDerived(entity as CityDto);
                return;
            }

            if (typeof(T) == typeof(ScheduleDto) || typeof(T) == typeof(ProfileDto))
            {
                _logic.RefreshVisibleScheduleAndProfileLists();
                return;
            }

            if (typeof(T) == typeof(CostCenterDto))
            {
                _logic.RefreshCostCenterTasksData(false, true, null);
            }
        }

        private void SyncEmployeeDerived(SessionCacheWrite write, EmployeeDto employee, Guid deletedId, Dictionary<string, object> deleteMatch)
        {
            var details = _logic.EmployeeDetails;
            if (details?.EmployeeList == null) return;

            if (write == SessionCacheWrite.DeleteByColumn)
            {
                if (deleteMatch == null || deleteMatch.Count == 0) return;
                // Ids are collected before the rows are removed so their tree nodes can be dropped
                // afterwards. Rows whose Employee is null never match and are kept.
                var removedIds = details.EmployeeList
                    .Where(row => row.Employee != null && MatchesAll(row.Employee, deleteMatch))
                    .Select(row => row.IdEmployees)
                    .ToList();
                details.EmployeeList.RemoveAll(row => removedIds.Contains(row.IdEmployees));
                foreach (var id in removedIds)
                {
                    RemoveEmployeeTreeNode(id);
                }
                return;
            }

            if (write == SessionCacheWrite.Delete || (employee != null && IsSoftDeleted(employee)))
            {
                // A hard delete supplies its id separately, while a soft delete takes the id from
                // the entity.
                var id = write == SessionCacheWrite.Delete ? deletedId : employee.IdEmployees;
                details.EmployeeList.RemoveAll(row => row.IdEmployees == id);
                RemoveEmployeeTreeNode(id);
                return;
            }

            if (employee == null) return;

            var row = details.EmployeeList.FirstOrDefault(item => item.IdEmployees == employee.IdEmployees);
            if (row == null)
            {
                // A new aggregate row resolves its Department and City from the caches. Either may
                // be null when no cached entry has that id.
                row = new EmployeeAggregateDto
                {
                    Employee = employee,
                    Department = FindDepartment(employee.IdDepartment),
                    City = FindCity(employee.City)
                };
                details.EmployeeList.Add(row);
            }
            else
            {
                if (row.Employee == null)
                {
                    row.Employee = employee;
                }
                else if (!ReferenceEquals(row.Employee, employee))
                {
                    CopyProperties(employee, row.Employee);
                }

                // A failed lookup keeps the row's previous Department or City instead of clearing
                // it.
                row.Department = FindDepartment(employee.IdDepartment) ?? row.Department;
                row.City = FindCity(employee.City) ?? row.City;
            }

            PatchEmployeeTreeNode(employee);
        }

        /// <summary>
        /// Pushes an updated department into aggregate rows that hold a different object with the
        /// same IdDepartment, then rebuilds the trees.
        /// </summary>
        private void SyncDepartmentDerived(DepartmentDto department)
        {
            if (department != null)
            {
                var details = _logic.EmployeeDetails;
                if (details != null && details.EmployeeList != null)
                {
                    foreach (var row in details.EmployeeList)
                    {
                        if (row.Department == null || row.Department.IdDepartment != department.IdDepartment || ReferenceEquals(row.Department, department)) continue;
                        CopyProperties(department, row.Department);
                    }
                }
            }

            // Runs for every department write, deletes included (department is null then), because
            // tree names and parents depend on the department list.
            RebuildDepartmentTrees();
        }

        /// <summary>
        /// Only patches existing city copies in aggregate rows. A city delete arrives with a null
        /// entity and changes nothing here.
        /// </summary>
        private void SyncCityDerived(CityDto city)
        {
            if (city == null || _logic.EmployeeDetails?.EmployeeList == null) return;
            var cityId = GetKey(city);
            foreach (var row in _logic.EmployeeDetails.EmployeeList)
            {
                if (row.City != null && GetKey(row.City) == cityId && !ReferenceEquals(row.City, city)) CopyProperties(city, row.City);
            }
        }

        /// <summary>
        /// Looks in the auxiliary departments first, then in EmployeeDetails.DepartmentList.
        /// Apply's guard has already ensured that AuxiliarTables is not null.
        /// </summary>
        private DepartmentDto FindDepartment(Guid idDepartment)
        {
            var departments = _logic.AuxiliarTables.Departments;
            return (departments == null ? null : departments.FirstOrDefault(department => department.IdDepartment == idDepartment))
                ?? _logic.EmployeeDetails?.DepartmentList?.FirstOrDefault(department => department.IdDepartment == idDepartment);
        }

        /// <summary>
        /// Employee.City holds the city's Guid, which is compared with the key that GetKey finds on
        /// CityDto.
        /// </summary>
        private CityDto FindCity(Guid idCity)
        {
            var cities = _logic.AuxiliarTables.Cities;
            if (cities == null) return null;
            return cities.FirstOrDefault(city => GetKey(city) == idCity);
        }

        /// <summary>
        /// Replaces both tree lists with the two lists TreeBuilder returns, using the first as the
        /// departments tree and the second as the departments-with-employees tree.
        /// </summary>
        private void RebuildDepartmentTrees()
        {
            if (_logic.EmployeeDetails?.DepartmentList == null) return;
            var trees = TreeBuilder.GetDepartmentsEmployeesTree(_logic);
            _logic.EmployeeDetails.TreeDepartmentsList = trees.Item1;
            _logic.EmployeeDetails.TreeDepartmentsEmployeesList = trees.Item2;
        }

        private void PatchEmployeeTreeNode(EmployeeDto employee)
        {
            var tree = _logic.EmployeeDetails?.TreeDepartmentsEmployeesList;
            if (tree == null) return;

            // An employee appears in the tree only if enabled and TypeOfApproval is 0, 3 or 4. For
            // example, Enable true with TypeOfApproval 3 keeps or adds the node, and
            // TypeOfApproval 1 removes it.
            var shouldBeVisible = employee.Enable
                && (employee.TypeOfApproval == 0
                    || employee.TypeOfApproval == 3
                    || employee.TypeOfApproval == 4);
            var node = tree.FirstOrDefault(item => item.Type == TreeChildType.Employee && item.Id == employee.IdEmployees);
            if (!shouldBeVisible)
            {
                if (node != null)
                {
                    tree.Remove(node);
                    RefreshTreeParentHasChildren(tree, node.FatherId);
                }
                return;
            }

            var department = FindDepartment(employee.IdDepartment);
            // If the department is in neither cache, the node hangs under
            // AppIdentifiers.idDepartment and gets an empty FatherName.
            var departmentId = department == null ? AppIdentifiers.idDepartment : employee.IdDepartment;
            if (node == null)
            {
                node = new TreeDto
                {
                    Id = employee.IdEmployees,
                    Type = TreeChildType.Employee
                };
                tree.Add(node);
            }

            // The old parent is saved before reassignment so that both the old and the new parent
            // have HasChildren recomputed when an employee moves between departments.
            var oldFatherId = node.FatherId;
            node.FatherId = departmentId;
            node.Name = employee.Name;
            node.Number = employee.Number.ToString(CultureInfo.InvariantCulture);
            node.RhNumber = employee.RhEmployeeNumber ?? string.Empty;
            node.FatherName = department?.Name ?? string.Empty;
            RefreshTreeParentHasChildren(tree, oldFatherId);
            RefreshTreeParentHasChildren(tree, departmentId);
        }

        private void RemoveEmployeeTreeNode(Guid employeeId)
        {
            var tree = _logic.EmployeeDetails?.TreeDepartmentsEmployeesList;
            if (tree == null) return;
            var node = tree.FirstOrDefault(item => item.Type == TreeChildType.Employee && item.Id == employeeId);
            if (node == null) return;

            tree.Remove(node);
            RefreshTreeParentHasChildren(tree, node.FatherId);
        }

        /// <summary>
        /// Recomputes one node's HasChildren from the current list. A null id, or a parent not
        /// present in the tree, does nothing.
        /// </summary>
        private static void RefreshTreeParentHasChildren(List<TreeDto> tree, Guid? fatherId)
        {
            if (!fatherId.HasValue) return;

            var father = tree.FirstOrDefault(item => item.Id == fatherId.Value);
            if (father == null) return;

            father.HasChildren = tree.Any(item => item.FatherId == father.Id);
        }

        /// <summary>
        /// Property names match case-insensitively on typeof(T). A condition naming no property
        /// fails the whole match, so an unknown column removes nothing from the cache.
        /// </summary>
        private static bool MatchesAll<T>(T item, Dictionary<string, object> conditions)
        {
            foreach (var condition in conditions)
            {
                var property = typeof(T).GetProperty(
                    condition.Key,
                    BindingFlags.Instance | BindingFlags.Public | BindingFlags.IgnoreCase);
                if (property == null || !ValuesEqual(property.GetValue(item), condition.Value)) return false;
            }

            return true;
        }

        /// <summary>
        /// Two nulls are equal and a single null is not. A Guid is compared with an expected value
        /// parsed from its string form. Anything else falls back to invariant strings: int 5
        /// against long 5L fails Equals, but "5" equals "5", so they match.
        /// </summary>
        private static bool ValuesEqual(object current, object expected)
        {
            if (current == null || expected == null) return current == null && expected == null;
            if (Equals(current, expected)) return true;

            if (current is Guid)
            {
                if (Guid.TryParse(Convert.ToString(expected, CultureInfo.InvariantCulture), out var expectedGuid))
                {
                    return (Guid)current == expectedGuid;
                }
            }

            return string.Equals(
                Convert.ToString(current, CultureInfo.InvariantCulture),
                Convert.ToString(expected, CultureInfo.InvariantCulture),
                StringComparison.Ordinal);
        }

        /// <summary>
        /// True only when a public DeletedAt property holds a DateTime. A null DateTime? boxes to
        /// null and fails the test, and types without the property are never soft-deleted.
        /// </summary>
        private static bool IsSoftDeleted<T>(T entity)
        {
            var property = typeof(T).GetProperty("DeletedAt", BindingFlags.Instance | BindingFlags.Public | BindingFlags.IgnoreCase);
            return property != null && property.GetValue(entity) is DateTime;
        }

        /// <summary>
        /// Maps each element type to its List&lt;T&gt; property on AuxiliarTablesDto. Each element
        /// type may appear on only one such property, since ToDictionary throws on duplicate keys
        /// during type initialization.
        /// </summary>
        private static readonly Dictionary<Type, PropertyInfo> AuxiliarListProperties = typeof(AuxiliarTablesDto)
            .GetProperties(BindingFlags.Instance | BindingFlags.Public)
            .Where(property => property.PropertyType.IsGenericType
                && property.PropertyType.GetGenericTypeDefinition() == typeof(List<>))
            .ToDictionary(property => property.PropertyType.GetGenericArguments()[0], property => property);

        /// <summary>
        /// Static cache shared by all instances and guarded by a lock. It also stores null results,
        /// so a type without a key is looked up only once.
        /// </summary>
        private static readonly Dictionary<Type, PropertyInfo> KeyProperties = new Dictionary<Type, PropertyInfo>();

        private static Guid GetKey<T>(T entity)
        {
            var value = GetKeyProperty(typeof(T))?.GetValue(entity);
            return value is Guid ? (Guid)value : Guid.Empty;
        }

        /// <summary>
        /// Search order: a [Key] attribute, then "Id" plus the type name without a "Dto" suffix,
        /// the same with "s", then "Id". For example, DepartmentDto tries IdDepartment, and
        /// EmployeeDto falls through to IdEmployees.
        /// </summary>
        private static PropertyInfo GetKeyProperty(Type type)
        {
            lock (KeyProperties)
            {
                PropertyInfo property;
                if (KeyProperties.TryGetValue(type, out property)) return property;

                property = type.GetProperties(BindingFlags.Instance | BindingFlags.Public)
                    .FirstOrDefault(item => item.GetCustomAttribute<KeyAttribute>() != null);
                if (property == null)
                {
                    var name = type.Name.EndsWith("Dto", StringComparison.Ordinal) ? type.Name.Substring(0, type.Name.Length - 3) : type.Name;
                    property = type.GetProperty("Id" + name, BindingFlags.Instance | BindingFlags.Public)
                        ?? type.GetProperty("Id" + name + "s", BindingFlags.Instance | BindingFlags.Public)
                        ?? type.GetProperty("Id", BindingFlags.Instance | BindingFlags.Public);
                }
                KeyProperties[type] = property;
                return property;
            }
        }

        /// <summary>
        /// Shallow copy of each public readable, writable, non-indexed property declared on
        /// typeof(T), key included. Nested objects and lists end up shared by reference.
        /// </summary>
        private static void CopyProperties<T>(T source, T target)
        {
            foreach (var property in typeof(T).GetProperties(BindingFlags.Instance | BindingFlags.Public))
            {
                if (!property.CanRead || !property.CanWrite || property.GetIndexParameters().Length > 0) continue;
                property.SetValue(target, property.GetValue(source));
            }
        }

        /// <summary>
        /// Delete is by id, while DeleteByColumn covers both the single-column and multi-column
        /// delete calls.
        /// </summary>
        private enum SessionCacheWrite
        {
            Add,
            Update,
            Delete,
            DeleteByColumn
        }
    }
}
