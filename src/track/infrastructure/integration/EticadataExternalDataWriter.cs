/*
 * Writes vacations, absences and extra hours for an employee into an HR SQL Server database. Each
 * public method opens its own connection through the ScalarInt, QueryString or Execute helpers,
 * which log and swallow every exception, returning 0, empty or false. The Exists methods let a
 * caller choose between update and insert, passing the outcome as the exists flag of the Upsert
 * methods. Rows are matched to an exercise by year with ExerciseMatchesYear's normalised
 * comparison. New rows get an exercise code from ResolveExerciseCode, which caches per year and
 * employee for the life of the instance. New line numbers are the current maximum plus one.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Globalization;
using Microsoft.Data.SqlClient;
using track.infrastructure.logging;

namespace track.infrastructure.integration
{
    public sealed class EticadataExternalDataWriter
    {
        private readonly string _connectionString;
        /// <summary>
        /// Keyed by "year:employeeNumber"; entries are never removed, so a code resolved once is
        /// reused for every later call on this instance.
        /// </summary>
        private readonly Dictionary<string, string> _exerciseCodeCache = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Uses SQL Server authentication with the given login and password; the connection string
        /// is built once and reused for every command.
        /// </summary>
        public EticadataExternalDataWriter(string sqlInstance, string sqlDatabase, string sqlLogin, string sqlPassword)
        {
            SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder();
            builder.DataSource = sqlInstance;
            builder.InitialCatalog = sqlDatabase;
            builder.UserID = sqlLogin;
            builder.Password = sqlPassword;
            builder.TrustServerCertificate = true;
            _connectionString = builder.ConnectionString;
        }

        /// <summary>
        /// Only opening a connection is tested; any exception is logged and reported as false.
        /// </summary>
        public bool VerifyConnection()
        {
            try
            {
                using (SqlConnection conn = new SqlConnection(_connectionString))
                    conn.Open();
                return true;
            }
            catch (Exception ex)
            {
                AppLog.Log.Error("Error testing Eticadata SQL connection.", ex);
                return false;
            }
        }

        public bool AddVacation(string number, DateTime startDate, DateTime endDate, int days, double hours)
        {
            string exercise = ResolveExerciseCode(startDate.Year, number);
            // The next line number is the employee's highest intNumLinha for that exercise year
            // plus one. For example, a maximum of 3 gives 4, and no rows gives ISNULL 0, so 1. A
            // failed read also returns 0 and thus 1.
            int line = ScalarInt(
                "SET DATEFORMAT ymd; SELECT ISNULL(MAX(intNumLinha), 0) FROM Proc_Grh_Ferias " +
                "WHERE intCodigoFunc = @number AND " + ExerciseMatchesYear("strCodExercicio", startDate.Year),
                number) + 1;

            string sql =
                "SET DATEFORMAT ymd; INSERT INTO Proc_Grh_Ferias " +
                "(intCodigoFunc, strCodExercicio, dtmDataInicio, dtmDataFim, intNumDias, strProcMapa, fltHoras, bitMaxPeriodo, intNumLinha, intmesproc) " +
                "VALUES (@number, @exercise, @start, @end, @days, 'M', @hours, 1, @line, @month)";
            // Inserts with fixed strProcMapa 'M' and bitMaxPeriodo 1, and stores the start date's
            // month in intmesproc; dates are passed without time of day.
            return Execute(sql, command =>
            {
                command.Parameters.AddWithValue("@number", number);
                command.Parameters.AddWithValue("@exercise", exercise);
                command.Parameters.AddWithValue("@start", startDate.Date);
                command.Parameters.AddWithValue("@end", endDate.Date);
                command.Parameters.AddWithValue("@days", days);
                command.Parameters.AddWithValue("@hours", hours);
                command.Parameters.AddWithValue("@line", line);
                command.Parameters.AddWithValue("@month", startDate.Month);
            });
        }

        public bool VacationExists(string number, DateTime startDate, DateTime endDate)
        {
            string sql =
                "SET DATEFORMAT ymd; SELECT COUNT(1) FROM Proc_Grh_Ferias " +
                "WHERE intCodigoFunc = @number AND " + ExerciseMatchesYear("strCodExercicio", startDate.Year) +
                " AND dtmDataInicio = @start AND dtmDataFim = @end";
            // Matches an exact start and end date (date part only) within the start year's
            // exercise. A query error counts as not existing.
            return ScalarInt(sql, number, startDate, endDate) > 0;
        }

        /// <summary>
        /// Absence rows are those with strTabela 'F'. When exists is true, only value and code are
        /// updated on rows with the same employee, year, start and end; discountMeal applies only
        /// to inserts.
        /// </summary>
        public bool UpsertAbsence(string number, DateTime startDate, DateTime endDate, double hours, string code, bool discountMeal, bool exists)
        {
            string exercise = ResolveExerciseCode(startDate.Year, number);
            string sql;
            if (exists)
            {
                sql =
                    "SET DATEFORMAT ymd; UPDATE Proc_Grh_AbonosDescontosFaltas " +
                    "SET fltValor = @hours, strCodAbonoDescFalta = @code " +
                    "WHERE intCodFuncionario = @number AND " + ExerciseMatchesYear("strCodExercicio", startDate.Year) +
                    " AND dtmData = @start AND dtmDataFim = @end AND strTabela = 'F'";
                return Execute(sql, command =>
                {
                    command.Parameters.AddWithValue("@hours", hours);
                    command.Parameters.AddWithValue("@code", code ?? string.Empty);
                    command.Parameters.AddWithValue("@number", number);
                    command.Parameters.AddWithValue("@start", startDate.Date);
                    command.Parameters.AddWithValue("@end", endDate.Date);
                });
            }

            // Line numbering is scoped to the employee's 'F' rows of the exercise year,
            // independent of the 'AD' numbering used for extra hours.
            int line = ScalarInt(
                "SET DATEFORMAT ymd; SELECT ISNULL(MAX(intNumLinha), 0) FROM Proc_Grh_AbonosDescontosFaltas WHERE intCodFuncionario = @number " +
                "AND " + ExerciseMatchesYear("strCodExercicio", startDate.Year) + " AND strTabela = 'F'",
                number) + 1;
            sql =
                "SET DATEFORMAT ymd; INSERT INTO Proc_Grh_AbonosDescontosFaltas " +
                "(intCodFuncionario, strCodExercicio, strTabela, dtmData, dtmDataFim, fltValor, intNumLinha, strCodAbonoDescFalta, bitCessacao, intFaltasSubAlim) " +
                "VALUES (@number, @exercise, 'F', @start, @end, @hours, @line, @code, 0, @meal)";
            return Execute(sql, command =>
            {
                command.Parameters.AddWithValue("@number", number);
                command.Parameters.AddWithValue("@exercise", exercise);
                command.Parameters.AddWithValue("@start", startDate.Date);
                command.Parameters.AddWithValue("@end", endDate.Date);
                command.Parameters.AddWithValue("@hours", hours);
                command.Parameters.AddWithValue("@line", line);
                command.Parameters.AddWithValue("@code", code ?? string.Empty);
                // The boolean is stored as 1 or 0 in intFaltasSubAlim.
                command.Parameters.AddWithValue("@meal", discountMeal ? 1 : 0);
            });
        }

        public bool AbsenceExists(string number, DateTime startDate, DateTime endDate)
        {
            string sql =
                "SET DATEFORMAT ymd; SELECT COUNT(1) FROM Proc_Grh_AbonosDescontosFaltas " +
                "WHERE intCodFuncionario = @number AND " + ExerciseMatchesYear("strCodExercicio", startDate.Year) +
                " AND dtmData = @start AND dtmDataFim = @end AND strTabela = 'F'";
            return ScalarInt(sql, number, startDate, endDate) > 0;
        }

        /// <summary>
        /// Extra-hours rows use strTabela 'AD' and are keyed by a single date plus code. An update
        /// changes only fltValor, and an insert writes no end date and sets intincide to 1.
        /// </summary>
        public bool UpsertExtraHours(string number, DateTime date, double hours, string code, bool exists)
        {
            string exercise = ResolveExerciseCode(date.Year, number);
            string sql;
            if (exists)
            {
                sql =
                    "SET DATEFORMAT ymd; UPDATE Proc_Grh_AbonosDescontosFaltas SET fltValor = @hours " +
                    "WHERE intCodFuncionario = @number AND " + ExerciseMatchesYear("strCodExercicio", date.Year) +
                    " AND dtmData = @date AND strTabela = 'AD' AND strCodAbonoDescFalta = @code";
                return Execute(sql, command =>
                {
                    command.Parameters.AddWithValue("@hours", hours);
                    command.Parameters.AddWithValue("@number", number);
                    command.Parameters.AddWithValue("@date", date.Date);
                    command.Parameters.AddWithValue("@code", code ?? string.Empty);
                });
            }

            // Same max-plus-one numbering as elsewhere, but counted over 'AD' rows only.
            int line = ScalarInt(
                "SET DATEFORMAT ymd; SELECT ISNULL(MAX(intNumLinha), 0) FROM Proc_Grh_AbonosDescontosFaltas WHERE intCodFuncionario = @number " +
                "AND " + ExerciseMatchesYear("strCodExercicio", date.Year) + " AND strTabela = 'AD'",
                number) + 1;
            sql =
                "SET DATEFORMAT ymd; INSERT INTO Proc_Grh_AbonosDescontosFaltas " +
                "(intCodFuncionario, strCodExercicio, strTabela, dtmData, fltValor, intNumLinha, strCodAbonoDescFalta, bitCessacao, intincide) " +
                "VALUES (@number, @exercise, 'AD', @date, @hours, @line, @code, 0, 1)";
            return Execute(sql, command =>
            {
                command.Parameters.AddWithValue("@number", number);
                command.Parameters.AddWithValue("@exercise", exercise);
                command.Parameters.AddWithValue("@date", date.Date);
                command.Parameters.AddWithValue("@hours", hours);
                command.Parameters.AddWithValue("@line", line);
                command.Parameters.AddWithValue("@code", code ?? string.Empty);
            });
        }

        public bool ExtraHoursExist(string number, DateTime date, string code)
        {
            string sql =
                "SET DATEFORMAT ymd; SELECT COUNT(1) FROM Proc_Grh_AbonosDescontosFaltas " +
                "WHERE intCodFuncionario = @number AND " + ExerciseMatchesYear("strCodExercicio", date.Year) +
                " AND dtmData = @date AND strTabela = 'AD' AND strCodAbonoDescFalta = @code";
            try
            {
                using (SqlConnection conn = new SqlConnection(_connectionString))
                using (SqlCommand command = conn.CreateCommand())
                {
                    command.CommandText = sql;
                    command.Parameters.AddWithValue("@number", number ?? string.Empty);
                    command.Parameters.AddWithValue("@date", date.Date);
                    command.Parameters.AddWithValue("@code", code ?? string.Empty);
                    conn.Open();
                    return Convert.ToInt32(command.ExecuteScalar(), CultureInfo.InvariantCulture) > 0;
                }
            }
            catch (Exception ex)
            {
                AppLog.Log.Error("Error reading Eticadata extra hours.", ex);
                return false;
            }
        }

        /// <summary>
        /// Builds a SQL predicate that trims, upper-cases and strips spaces from the column before
        /// comparing it with "EX" plus the year. For a year Y, stored codes "Ex Y", " ex Y " and
        /// "EXY" all match. The year is an int formatted with invariant culture, so only digits
        /// enter the SQL text.
        /// </summary>
        private static string ExerciseMatchesYear(string columnName, int year)
        {
            return "REPLACE(UPPER(LTRIM(RTRIM(" + columnName + "))), ' ', '') = 'EX" + year.ToString(CultureInfo.InvariantCulture) + "'";
        }

        /// <summary>
        /// Looks first at the employee's latest absence or extra-hours row for the year, then at
        /// the latest vacation row. It falls back to "Ex " plus the year, which ExerciseMatchesYear
        /// still matches. Fallbacks are cached too, so a code stored later by other means is not
        /// picked up by this instance.
        /// </summary>
        private string ResolveExerciseCode(int year, string employeeNumber)
        {
            string key = year.ToString(CultureInfo.InvariantCulture) + ":" + employeeNumber;
            if (_exerciseCodeCache.TryGetValue(key, out string cached))
                return cached;

            string code = QueryString(
                "SELECT TOP 1 strCodExercicio FROM Proc_Grh_AbonosDescontosFaltas WHERE intCodFuncionario = @number " +
                "AND " + ExerciseMatchesYear("strCodExercicio", year) + " ORDER BY intNumLinha DESC",
                employeeNumber);
            if (string.IsNullOrEmpty(code))
            {
                code = QueryString(
                    "SELECT TOP 1 strCodExercicio FROM Proc_Grh_Ferias WHERE intCodigoFunc = @number " +
                    "AND " + ExerciseMatchesYear("strCodExercicio", year) + " ORDER BY intNumLinha DESC",
                    employeeNumber);
            }
            if (string.IsNullOrEmpty(code))
                code = "Ex " + year.ToString(CultureInfo.InvariantCulture);

            _exerciseCodeCache[key] = code;
            return code;
        }

        private string QueryString(string sql, string number)
        {
            try
            {
                using (SqlConnection conn = new SqlConnection(_connectionString))
                using (SqlCommand command = conn.CreateCommand())
                {
                    command.CommandText = sql;
                    command.Parameters.AddWithValue("@number", number ?? string.Empty);
                    conn.Open();
                    object value = command.ExecuteScalar();
                    // Null or DBNull becomes an empty string, as does any error;
                    // ResolveExerciseCode treats both as "not found" and moves to its next source.
                    return value == null || value == System.DBNull.Value ? string.Empty : value.ToString().Trim();
                }
            }
            catch (Exception ex)
            {
                AppLog.Log.Error("Error resolving Eticadata exercise code.", ex);
                return string.Empty;
            }
        }

        private int ScalarInt(string sql, string number, DateTime? start = null, DateTime? end = null)
        {
            try
            {
                using (SqlConnection conn = new SqlConnection(_connectionString))
                using (SqlCommand command = conn.CreateCommand())
                {
                    command.CommandText = sql;
                    command.Parameters.AddWithValue("@number", number ?? string.Empty);
                    if (start.HasValue)
                        command.Parameters.AddWithValue("@start", start.Value.Date);
                    if (end.HasValue)
                        command.Parameters.AddWithValue("@end", end.Value.Date);

                    conn.Open();
                    object value = command.ExecuteScalar();
                    // A null or DBNull scalar maps to 0, the same value returned on error.
                    return value == null || value == System.DBNull.Value ? 0 : Convert.ToInt32(value, CultureInfo.InvariantCulture);
                }
            }
            catch (Exception ex)
            {
                AppLog.Log.Error("Error reading Eticadata SQL.", ex);
                return 0;
            }
        }

        /// <summary>
        /// Binds the parameters before opening the connection, with a 120-second timeout. True
        /// means only that no exception occurred, so an UPDATE matching zero rows still returns
        /// true.
        /// </summary>
        private bool Execute(string sql, Action<SqlCommand> bind)
        {
            try
            {
                using (SqlConnection conn = new SqlConnection(_connectionString))
                using (SqlCommand command = conn.CreateCommand())
                {
                    command.CommandText = sql;
                    command.CommandTimeout = 120;
                    bind(command);
                    conn.Open();
                    command.ExecuteNonQuery();
                }
                return true;
            }
            catch (Exception ex)
            {
                AppLog.Log.Error("Error writing Eticadata SQL.", ex);
                return false;
            }
        }
    }
}
