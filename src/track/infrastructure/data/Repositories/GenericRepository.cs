using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using System.Reflection;
using Dapper;
using Microsoft.Data.SqlClient;
using track.infrastructure.logging;

namespace track.infrastructure.data.Repositories
{
    /// <summary>
    /// Dapper on the portal's SQL Server database. Each call opens its own connection. Entities map
    /// to their [Table]; every public read/write property not marked [NotMapped] is a column, and
    /// the [Key] property is the key.
    /// </summary>
    public class GenericRepository
    {
        private readonly string _connectionString;

        public GenericRepository(string connectionString)
        {
            _connectionString = connectionString ?? throw new ArgumentNullException(nameof(connectionString));
        }

        private SqlConnection Open()
        {
            var connection = new SqlConnection(_connectionString);
            connection.Open();
            return connection;
        }

        public IEnumerable<T> QueryCustom<T>(string query)
        {
            return QueryCustom<T>(query, null);
        }

        public IEnumerable<T> QueryCustom<T>(string query, object param)
        {
            using var connection = Open();
            return connection.Query<T>(query, param).ToList();
        }

        /// <summary>Each row is split into the given types at the splitOn columns and combined by map.</summary>
        public IEnumerable<T> QueryMultipleObjects<T>(string query, Type[] types, Func<object[], T> map, object param, string splitOn)
        {
            using var connection = Open();
            return connection.Query(query, types, map, param, splitOn: splitOn).ToList();
        }

        public T QueryScalar<T>(string query)
        {
            return QueryScalar<T>(query, null);
        }

        public T QueryScalar<T>(string query, object param)
        {
            using var connection = Open();
            return connection.ExecuteScalar<T>(query, param);
        }

        /// <summary>Runs a statement and returns the rows it affected.</summary>
        public int ExecuteCustom(string query, object param = null)
        {
            using var connection = Open();
            return connection.Execute(query, param);
        }

        /// <summary>
        /// Soft-deletes through updateQuery; selectQuery names the rows it touches, whose ids are
        /// logged. True when the update touched rows.
        /// </summary>
        public bool UpdateDeleteCustom(string updateQuery, string idColumn, string table, string selectQuery)
        {
            using var connection = Open();
            var ids = connection.Query(selectQuery)
                .Select(row => ((IDictionary<string, object>)row).FirstOrDefault(column => string.Equals(column.Key, idColumn, StringComparison.OrdinalIgnoreCase)).Value)
                .ToList();
            int affected = connection.Execute(updateQuery);
            if (affected > 0)
                AppLog.Log.Info("Soft-deleted from " + table + ": " + string.Join(", ", ids));
            return affected > 0;
        }

        public T Get<T>(Guid id) where T : class
        {
            var map = EntityMap.For(typeof(T));
            return QueryCustom<T>($"SELECT * FROM [{map.Table}] WHERE [{map.Key.Name}] = @id", new { id }).FirstOrDefault();
        }

        /// <summary>An empty Guid key gets a new value; a given key is kept.</summary>
        public bool Insert<T>(T entity) where T : class
        {
            var map = EntityMap.For(typeof(T));
            if (map.Key.PropertyType == typeof(Guid) && (Guid)map.Key.GetValue(entity) == Guid.Empty)
                map.Key.SetValue(entity, Guid.NewGuid());
            string sql = $"INSERT INTO [{map.Table}] ({string.Join(", ", map.Columns.Select(c => "[" + c.Name + "]"))}) " +
                         $"VALUES ({string.Join(", ", map.Columns.Select(c => "@" + c.Name))})";
            return ExecuteCustom(sql, entity) > 0;
        }

        public bool Update<T>(T entity) where T : class
        {
            var map = EntityMap.For(typeof(T));
            string sql = $"UPDATE [{map.Table}] SET {string.Join(", ", map.Columns.Where(c => c != map.Key).Select(c => $"[{c.Name}] = @{c.Name}"))} " +
                         $"WHERE [{map.Key.Name}] = @{map.Key.Name}";
            return ExecuteCustom(sql, entity) > 0;
        }
    }

    /// <summary>The table, key and columns of an entity type, read once from its attributes.</summary>
    public sealed class EntityMap
    {
        private static readonly Dictionary<Type, EntityMap> Maps = new Dictionary<Type, EntityMap>();

        private EntityMap(Type type)
        {
            Table = type.GetCustomAttribute<TableAttribute>()?.Name ?? type.Name;
            Columns = type.GetProperties(BindingFlags.Instance | BindingFlags.Public)
                .Where(p => p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0 && p.GetCustomAttribute<NotMappedAttribute>() == null)
                .ToList();
            Key = Columns.FirstOrDefault(p => p.GetCustomAttribute<KeyAttribute>() != null)
                ?? throw new InvalidOperationException(type.Name + " has no [Key] property.");
        }

        public string Table { get; }

        public PropertyInfo Key { get; }

        public IReadOnlyList<PropertyInfo> Columns { get; }

        public static EntityMap For(Type type)
        {
            lock (Maps)
            {
                if (!Maps.TryGetValue(type, out var map))
                    Maps[type] = map = new EntityMap(type);
                return map;
            }
        }
    }
}
