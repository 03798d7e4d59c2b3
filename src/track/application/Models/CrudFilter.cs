using System.Collections;
using System.Linq;

namespace track.application.Models
{
    public enum CrudFilterOperator
    {
        Equal,
        In,
        Between,
        GreaterThanOrEqual,
        LessThan
    }

    /// <summary>A condition on one column: Between includes both ends; In with no values matches nothing.</summary>
    public sealed class CrudFilter
    {
        /// <summary>
        /// Equal with a null value stores one null element, not an empty array.
        /// </summary>
        private CrudFilter(string columnName, CrudFilterOperator op, params object[] values)
        {
            ColumnName = columnName;
            Operator = op;
            Values = values;
        }

        public string ColumnName { get; }

        public CrudFilterOperator Operator { get; }

        public object[] Values { get; }

        public static CrudFilter Equal(string columnName, object value) => new CrudFilter(columnName, CrudFilterOperator.Equal, value);

        /// <summary>
        /// The values are copied when the filter is made, so later changes to the source do not
        /// reach it. A null source throws.
        /// </summary>
        public static CrudFilter In(string columnName, IEnumerable values) => new CrudFilter(columnName, CrudFilterOperator.In, values.Cast<object>().ToArray());

        /// <summary>
        /// Values holds from, then to.
        /// </summary>
        public static CrudFilter Between(string columnName, object from, object to) => new CrudFilter(columnName, CrudFilterOperator.Between, from, to);

        public static CrudFilter GreaterThanOrEqual(string columnName, object value) => new CrudFilter(columnName, CrudFilterOperator.GreaterThanOrEqual, value);

        public static CrudFilter LessThan(string columnName, object value) => new CrudFilter(columnName, CrudFilterOperator.LessThan, value);
    }

    /// <summary>
    /// Only ascending order can be expressed.
    /// </summary>
    public sealed class CrudOrderBy
    {
        private CrudOrderBy(string columnName)
        {
            ColumnName = columnName;
        }

        public string ColumnName { get; }

        public static CrudOrderBy Ascending(string columnName) => new CrudOrderBy(columnName);
    }
}
