using System;
using System.Collections.Generic;
using System.Linq;
using Dapper;
using track.application.Interfaces;
using track.application.Models;
using track.infrastructure.logging;

namespace track.infrastructure.data.Repositories
{
    /// <summary>
    /// ICrudService on the generic repository. Column names come from the callers as property
    /// names; values go as parameters. A failed write is logged and reported as false.
    /// </summary>
    public sealed class CrudService : ICrudService
    {
        private readonly GenericRepository _repository;

        public CrudService(GenericRepository repository)
        {
            _repository = repository;
        }

        public IEnumerable<T> GetAll<T>() where T : class => GetAll<T>(Array.Empty<CrudOrderBy>());

        public IEnumerable<T> GetAll<T>(params CrudOrderBy[] orderBy) where T : class => Select<T>(null, orderBy);

        public int Count<T>() where T : class =>
            _repository.QueryScalar<int>($"SELECT COUNT(*) FROM [{EntityMap.For(typeof(T)).Table}]");

        public T Get<T>(object id) where T : class
        {
            var map = EntityMap.For(typeof(T));
            // A null id filters with IS NULL on the key column. The result is null when no row
            // matches.
            return Select<T>(new[] { CrudFilter.Equal(map.Key.Name, id) }, null).FirstOrDefault();
        }

        public bool Add<T>(T entity) where T : class => Write(() => _repository.Insert(entity), "add", typeof(T));

        public bool Update<T>(T entity) where T : class => Write(() => _repository.Update(entity), "update", typeof(T));

        public bool Delete<T>(Guid id) where T : class =>
            DeleteByColumn<T>(id, EntityMap.For(typeof(T)).Key.Name);

        public bool DeleteByColumn<T>(object value, string columnName) where T : class =>
            DeleteByColumns<T>(new Dictionary<string, object> { { columnName, value } });

        public bool DeleteByColumns<T>(Dictionary<string, object> conditions) where T : class
        {
            var parameters = new DynamicParameters();
            string where = Where(conditions.Select(c => CrudFilter.Equal(c.Key, c.Value)), parameters);
            // True only when at least one row was deleted.
            return Write(() => _repository.ExecuteCustom($"DELETE FROM [{EntityMap.For(typeof(T)).Table}]{where}", parameters) > 0, "delete", typeof(T));
        }

        public List<T> GetByColumn<T>(object value, string columnName) where T : class =>
            GetByColumn<T>(value, columnName, Array.Empty<CrudOrderBy>());

        public List<T> GetByColumn<T>(object value, string columnName, params CrudOrderBy[] orderBy) where T : class =>
            Select<T>(new[] { CrudFilter.Equal(columnName, value) }, orderBy);

        public List<T> GetByColumns<T>(Dictionary<string, object> conditions) where T : class =>
            GetByColumns<T>(conditions, Array.Empty<CrudOrderBy>());

        public List<T> GetByColumns<T>(Dictionary<string, object> conditions, params CrudOrderBy[] orderBy) where T : class =>
            Select<T>(conditions.Select(c => CrudFilter.Equal(c.Key, c.Value)), orderBy);

        public List<T> GetByFilter<T>(CrudFilter filter) where T : class => Select<T>(new[] { filter }, null);

        public List<T> GetByFilter<T>(CrudFilter filter, params CrudOrderBy[] orderBy) where T : class => Select<T>(new[] { filter }, orderBy);

        public List<T> GetByFilters<T>(IEnumerable<CrudFilter> filters) where T : class => Select<T>(filters, null);

        public List<T> GetByFilters<T>(IEnumerable<CrudFilter> filters, params CrudOrderBy[] orderBy) where T : class => Select<T>(filters, orderBy);

        private List<T> Select<T>(IEnumerable<CrudFilter> filters, CrudOrderBy[] orderBy) where T : class
        {
            var parameters = new DynamicParameters();
            string sql = $"SELECT * FROM [{EntityMap.For(typeof(T)).Table}]" + Where(filters, parameters);
            // Only the column names are used, with no direction, so the order is always ascending.
            if (orderBy != null && orderBy.Length > 0)
                sql += " ORDER BY " + string.Join(", ", orderBy.Select(o => Column(o.ColumnName)));
            return _repository.QueryCustom<T>(sql, parameters).ToList();
        }

        /// <summary>The WHERE clause of the filters, all required, their values added as parameters.</summary>
        private static string Where(IEnumerable<CrudFilter> filters, DynamicParameters parameters)
        {
            var clauses = new List<string>();
            // A null filter list counts as no filters.
            foreach (var filter in filters ?? Enumerable.Empty<CrudFilter>())
            {
                string column = Column(filter.ColumnName);
                var names = filter.Values.Select(value =>
                {
                    // Names are numbered from the parameters already added, so they stay distinct
                    // across filters. For example, a first filter with two values takes @p0 and
                    // @p1, and the next filter starts at @p2. The ToList makes the lazy Select add
                    // every value before the clause is built.
                    string name = "@p" + parameters.ParameterNames.Count();
                    parameters.Add(name, value);
                    return name;
                }).ToList();
                // An Equal on null becomes IS NULL, because "= NULL" matches no row. An In with no
                // values becomes "1 = 0", which matches nothing, since "IN ()" is not valid SQL.
                // Between reads two values. Any operator not listed gives "<".
                clauses.Add(filter.Operator switch
                {
                    CrudFilterOperator.Equal when filter.Values[0] == null => $"{column} IS NULL",
                    CrudFilterOperator.Equal => $"{column} = {names[0]}",
                    CrudFilterOperator.In when names.Count == 0 => "1 = 0",
                    CrudFilterOperator.In => $"{column} IN ({string.Join(", ", names)})",
                    CrudFilterOperator.Between => $"{column} BETWEEN {names[0]} AND {names[1]}",
                    CrudFilterOperator.GreaterThanOrEqual => $"{column} >= {names[0]}",
                    _ => $"{column} < {names[0]}"
                });
            }
            // With no filters, or null filters, there is no WHERE, so the statement covers the
            // whole table. This applies to DeleteByColumns with an empty dictionary too.
            return clauses.Count == 0 ? string.Empty : " WHERE " + string.Join(" AND ", clauses);
        }

        /// <summary>
        /// Any "]" in the name is doubled so it cannot close the bracket early: "a]b" becomes
        /// "[a]]b]".
        /// </summary>
        private static string Column(string name) => "[" + name.Replace("]", "]]") + "]";

        /// <summary>
        /// Exceptions are logged and returned as false, so callers see a failed write and a write
        /// that touched nothing the same way.
        /// </summary>
        private static bool Write(Func<bool> write, string operation, Type type)
        {
            try
            {
                return write();
            }
            catch (Exception ex)
            {
                AppLog.Log.Error("CrudService " + operation + " of " + type.Name + " failed.", ex);
                return false;
            }
        }
    }
}
