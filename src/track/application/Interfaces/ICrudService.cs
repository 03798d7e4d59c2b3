using System;
using System.Collections.Generic;
using track.application.Models;

namespace track.application.Interfaces
{
    /// <summary>
    /// Reads and writes entities by their [Table] and [Key]. Column names are the entity's property
    /// names. Writes return whether the database took them.
    /// </summary>
    public interface ICrudService
    {
        IEnumerable<T> GetAll<T>() where T : class;

        IEnumerable<T> GetAll<T>(params CrudOrderBy[] orderBy) where T : class;

        int Count<T>() where T : class;

        /// <summary>The entity with this key, or null.</summary>
        T Get<T>(object id) where T : class;

        /// <summary>An empty Guid key gets a new value; a given key is kept.</summary>
        bool Add<T>(T entity) where T : class;

        bool Update<T>(T entity) where T : class;

        bool Delete<T>(Guid id) where T : class;

        bool DeleteByColumn<T>(object value, string columnName) where T : class;

        bool DeleteByColumns<T>(Dictionary<string, object> conditions) where T : class;

        List<T> GetByColumn<T>(object value, string columnName) where T : class;

        List<T> GetByColumn<T>(object value, string columnName, params CrudOrderBy[] orderBy) where T : class;

        List<T> GetByColumns<T>(Dictionary<string, object> conditions) where T : class;

        List<T> GetByColumns<T>(Dictionary<string, object> conditions, params CrudOrderBy[] orderBy) where T : class;

        List<T> GetByFilter<T>(CrudFilter filter) where T : class;

        List<T> GetByFilter<T>(CrudFilter filter, params CrudOrderBy[] orderBy) where T : class;

        List<T> GetByFilters<T>(IEnumerable<CrudFilter> filters) where T : class;

        List<T> GetByFilters<T>(IEnumerable<CrudFilter> filters, params CrudOrderBy[] orderBy) where T : class;
    }
}
