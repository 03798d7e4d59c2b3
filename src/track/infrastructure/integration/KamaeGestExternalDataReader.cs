/*
 * Reads departments and employees from a KamaeGest SQL Server database and writes daily
 * work-resume rows back to it. The constructor turns the instance, database and SQL login into one
 * connection string. Every public method opens and disposes its own connection with it, so an
 * instance holds no open connection between calls. Reads go through the generic Read helper, which
 * maps each row with a delegate built from ReadString, ReadInt and ReadDate. Failures are logged
 * through AppLog and returned as false or an empty or partial list, not thrown.
 */
using Microsoft.Data.SqlClient;
using track.infrastructure.logging;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace track.infrastructure.integration
{
    public sealed class KamaeGestExternalDataReader
    {
        /// <summary>
        /// Built once in the constructor and shared by every method; each call creates a new
        /// SqlConnection from it.
        /// </summary>
        private readonly string _connectionString;

        /// <summary>
        /// SQL Server authentication is used: the login and password go into UserID and Password,
        /// and integrated security is not set.
        /// </summary>
        public KamaeGestExternalDataReader(
            string sqlInstance,
            string sqlDatabase,
            string sqlLogin,
            string sqlPassword)
        {
            var builder = new SqlConnectionStringBuilder
            {
                DataSource = sqlInstance,
                InitialCatalog = sqlDatabase,
                UserID = sqlLogin,
                Password = sqlPassword,
                TrustServerCertificate = true
            };

            _connectionString = builder.ConnectionString;
        }

        /// <summary>
        /// Returns true only if a connection can be opened, and that connection is closed again
        /// straight away. Any exception, such as a bad instance name or a rejected login, is logged
        /// and reported as false.
        /// </summary>
        public bool VerifyConnection()
        {
            try
            {
                using (var connection = new SqlConnection(_connectionString))
                {
                    connection.Open();
                }

                return true;
            }
            catch (Exception ex)
            {
                AppLog.Log.Error("Error testing KamaeGest SQL connection.", ex);
                return false;
            }
        }

        /// <summary>
        /// A NULL DepartamentoID becomes 0 and a NULL name becomes an empty string. A failed query
        /// also yields an empty list, so an empty result does not prove the table is empty.
        /// </summary>
        public List<KamaeGestDepartmentRow> GetDepartments()
        {
            return Read(
                "SELECT DepartamentoID, Departamento FROM [dbo].[departamentos]",
                reader => new KamaeGestDepartmentRow
                {
                    Id = ReadInt(reader, "DepartamentoID"),
                    Name = ReadString(reader, "Departamento")
                });
        }

        /// <summary>
        /// Columns are matched by name. A column dropped from the SELECT but still read below makes
        /// the reader indexer throw IndexOutOfRangeException, which Read catches and logs, leaving
        /// the list empty. NULL dates come back as DateTime.MinValue and NULL text as an empty
        /// string.
        /// </summary>
        public List<KamaeGestEmployeeRow> GetEmployees()
        {
            return Read(
                @"
SELECT FuncionarioID, Nome, Sexo, Morada, CodigoPostal, DataNascimento, DataRegisto, BINumero, NC, NSegSocial, TelefoneCasa, Telemovel, TelefoneTrabalho, Email, Observacoes, RefInterna
FROM [dbo].[Func_Funcionario]",
                reader => new KamaeGestEmployeeRow
                {
                    Id = ReadInt(reader, "FuncionarioID"),
                    Name = ReadString(reader, "Nome"),
                    Gender = ReadString(reader, "Sexo"),
                    Address = ReadString(reader, "Morada"),
                    PostalCode = ReadString(reader, "CodigoPostal"),
                    BirthDate = ReadDate(reader, "DataNascimento"),
                    AdmissionDate = ReadDate(reader, "DataRegisto"),
                    IdentityCard = ReadString(reader, "BINumero"),
                    FiscalNumber = ReadString(reader, "NC"),
                    SocialSecurity = ReadString(reader, "NSegSocial"),
                    Phone = ReadString(reader, "TelefoneCasa"),
                    Mobile = ReadString(reader, "Telemovel"),
                    CompanyPhone = ReadString(reader, "TelefoneTrabalho"),
                    Email = ReadString(reader, "Email"),
                    Notes = ReadString(reader, "Observacoes"),
                    InternalReference = ReadString(reader, "RefInterna")
                });
        }

        /// <summary>
        /// Inserts or updates one KamaeWorkResume row keyed by IdWorkResume in two steps, each on
        /// its own connection. A COUNT query first decides whether the key exists, then the
        /// matching UPDATE or INSERT runs. Returns false, after logging, if either step throws; row
        /// must not be null.
        /// </summary>
        public bool UpsertWorkResume(KamaeGestWorkResumeRow row)
        {
            var exists = false;

            try
            {
                using (var connection = new SqlConnection(_connectionString))
                using (var command = connection.CreateCommand())
                {
                    command.CommandText = "SELECT COUNT(1) FROM KamaeWorkResume WHERE idWorkResume = @id";
                    command.Parameters.AddWithValue("@id", row.IdWorkResume);
                    connection.Open();
                    // ExecuteScalar returns the count as an object. Any value above zero,
                    // including more than one row with the key, selects the UPDATE path.
                    exists = Convert.ToInt32(command.ExecuteScalar(), CultureInfo.InvariantCulture) > 0;
                }
            }
            catch (Exception ex)
            {
                AppLog.Log.Error("Error reading KamaeGest work resume.", ex);
                // A failed existence check stops here, so no write is attempted while the exists
                // flag is unknown.
                return false;
            }

            // Both statements use the same parameter names, so the single parameter block below
            // serves either one.
            var sql = exists
                ? @"UPDATE KamaeWorkResume SET idEmployee = @employee, FuncionarioID = @kamaeId, [day] = @day, [month] = @month, [year] = @year,
isOnVacancies = @vacations, isOnAbsences = @absences, isento = @exempt, minWorkHours = @expected, efectiveWorkHours = @effective,
extraHours = @extra, late = @late, fault = @fault, [date] = @date, lateTime = @lateTime WHERE idWorkResume = @id"
                : @"INSERT INTO KamaeWorkResume (idWorkResume, idEmployee, FuncionarioID, [day], [month], [year], isOnVacancies, isOnAbsences, isento, minWorkHours, efectiveWorkHours, extraHours, late, fault, [date], lateTime)
VALUES (@id, @employee, @kamaeId, @day, @month, @year, @vacations, @absences, @exempt, @expected, @effective, @extra, @late, @fault, @date, @lateTime)";

            try
            {
                using (var connection = new SqlConnection(_connectionString))
                using (var command = connection.CreateCommand())
                {
                    command.CommandText = sql;
                    command.Parameters.AddWithValue("@id", row.IdWorkResume);
                    command.Parameters.AddWithValue("@employee", row.IdEmployee);
                    command.Parameters.AddWithValue("@kamaeId", row.KamaeEmployeeId);
                    // Day, month and year are stored as separate columns taken from the same Date
                    // that also fills [date], so they agree with it.
                    command.Parameters.AddWithValue("@day", row.Date.Day);
                    command.Parameters.AddWithValue("@month", row.Date.Month);
                    command.Parameters.AddWithValue("@year", row.Date.Year);
                    // Booleans are sent as the integers 1 or 0; for example OnVacations true and
                    // Late false give @vacations = 1 and @late = 0.
                    command.Parameters.AddWithValue("@vacations", row.OnVacations ? 1 : 0);
                    command.Parameters.AddWithValue("@absences", row.OnAbsences ? 1 : 0);
                    command.Parameters.AddWithValue("@exempt", row.Exempt ? 1 : 0);
                    command.Parameters.AddWithValue("@expected", row.ExpectedWorkHours);
                    command.Parameters.AddWithValue("@effective", row.EffectiveWorkHours);
                    command.Parameters.AddWithValue("@extra", row.ExtraHours);
                    command.Parameters.AddWithValue("@late", row.Late ? 1 : 0);
                    command.Parameters.AddWithValue("@fault", row.Fault ? 1 : 0);
                    // Date.Date drops the time of day. A Date at 14:30 is stored as midnight of
                    // that same day, while @day, @month and @year are unaffected.
                    command.Parameters.AddWithValue("@date", row.Date.Date);
                    command.Parameters.AddWithValue("@lateTime", row.LateTime);
                    connection.Open();
                    command.ExecuteNonQuery();
                }

                return true;
            }
            catch (Exception ex)
            {
                AppLog.Log.Error("Error writing KamaeGest work resume.", ex);
                return false;
            }
        }

        /// <summary>
        /// Shared query runner for the Get methods. It opens a connection, runs sql and calls map
        /// once per row in reader order, collecting the results. The delegate must read only
        /// columns the query selects.
        /// </summary>
        private List<T> Read<T>(string sql, Func<SqlDataReader, T> map)
        {
            var result = new List<T>();

            try
            {
                using (var connection = new SqlConnection(_connectionString))
                using (var command = connection.CreateCommand())
                {
                    command.CommandText = sql;
                    // Allows 120 seconds for the command instead of the SqlCommand default of 30
                    // seconds.
                    command.CommandTimeout = 120;
                    connection.Open();
                    using (var reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            result.Add(map(reader));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The error is logged and not rethrown. If it happens mid-read, the rows mapped
                // before the failure are still returned.
                AppLog.Log.Error("Error reading KamaeGest SQL.", ex);
            }

            return result;
        }

        /// <summary>
        /// NULL becomes an empty string; other values are converted with ToString and trimmed, so a
        /// stored ' Sales ' comes back as 'Sales'.
        /// </summary>
        private static string ReadString(SqlDataReader reader, string name)
        {
            var value = reader[name];
            return value == DBNull.Value ? string.Empty : value.ToString().Trim();
        }

        /// <summary>
        /// NULL maps to 0, which callers cannot tell apart from a stored zero. Other values go
        /// through Convert.ToInt32 with the invariant culture.
        /// </summary>
        private static int ReadInt(SqlDataReader reader, string name)
        {
            var value = reader[name];
            return value == DBNull.Value ? 0 : Convert.ToInt32(value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// NULL maps to DateTime.MinValue, so a missing date shows up as that value rather than as
        /// null.
        /// </summary>
        private static DateTime ReadDate(SqlDataReader reader, string name)
        {
            var value = reader[name];
            return value == DBNull.Value ? DateTime.MinValue : Convert.ToDateTime(value, CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// One department as read by GetDepartments; Name starts as an empty string, and ReadString
    /// never returns null.
    /// </summary>
    public sealed class KamaeGestDepartmentRow
    {
        public int Id { get; set; }
        public string Name { get; set; } = string.Empty;
    }

    /// <summary>
    /// Employee record filled by GetEmployees. Every string property starts as an empty string and
    /// the readers never return null. The two dates hold DateTime.MinValue when the source column
    /// is NULL.
    /// </summary>
    public sealed class KamaeGestEmployeeRow
    {
        public int Id { get; set; }
        public string Name { get; set; } = string.Empty;
        public string Gender { get; set; } = string.Empty;
        public string Address { get; set; } = string.Empty;
        public string PostalCode { get; set; } = string.Empty;
        public DateTime BirthDate { get; set; }
        public DateTime AdmissionDate { get; set; }
        public string IdentityCard { get; set; } = string.Empty;
        public string FiscalNumber { get; set; } = string.Empty;
        public string SocialSecurity { get; set; } = string.Empty;
        public string Phone { get; set; } = string.Empty;
        public string Mobile { get; set; } = string.Empty;
        public string CompanyPhone { get; set; } = string.Empty;
        public string Email { get; set; } = string.Empty;
        public string Notes { get; set; } = string.Empty;
        public string InternalReference { get; set; } = string.Empty;
    }

    /// <summary>
    /// Input to UpsertWorkResume. IdWorkResume is the key the existence check uses, and Date feeds
    /// the day, month, year and date columns.
    /// </summary>
    public sealed class KamaeGestWorkResumeRow
    {
        public int KamaeEmployeeId { get; set; }
        public string IdWorkResume { get; set; } = string.Empty;
        public string IdEmployee { get; set; } = string.Empty;
        public DateTime Date { get; set; }
        public bool OnAbsences { get; set; }
        public bool OnVacations { get; set; }
        public bool Exempt { get; set; }
        /// <summary>
        /// The hour quantities and LateTime are DateTime values and are passed to SQL as they are,
        /// without conversion.
        /// </summary>
        public DateTime ExpectedWorkHours { get; set; }
        public DateTime EffectiveWorkHours { get; set; }
        public DateTime ExtraHours { get; set; }
        public bool Late { get; set; }
        public bool Fault { get; set; }
        public DateTime LateTime { get; set; }
    }
}
