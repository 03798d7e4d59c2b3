/*
 * Reads from and writes to an external SQL Server database through one connection string built in
 * the constructor, opening a new connection for every call. Read methods go through ReadRows,
 * which runs a query and maps each row with a lambda built on the ReadString, ReadInt, ReadDecimal
 * and ReadDateTime helpers; those helpers turn NULL into an empty string, zero or
 * DateTime.MinValue. Write methods pick an UPDATE or INSERT text by their update flag, bind
 * parameters and hand off to Execute, while canteen reservations use their own loop over one
 * connection. Query and write methods do not throw: failures are logged and come back as false, or
 * as whatever rows were read before the error.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Microsoft.Data.SqlClient;
using track.infrastructure.logging;
using track.application.Models;

namespace track.infrastructure.integration
{
    /// <summary>
    /// Each method is self-contained and shares only the immutable connection string, so calls do
    /// not depend on one another or on call order.
    /// </summary>
    public sealed class PhcExternalDataReader
    {
        /// <summary>
        /// Set once by the constructor from the four SQL settings and read by every method that
        /// opens a connection.
        /// </summary>
        private readonly string _connectionString;

        /// <summary>
        /// Returns true only if a connection opens; the connection is disposed straight away, and
        /// any exception, including a bad server name or login, is logged and becomes false.
        /// </summary>
        public bool VerifyConnection()
        {
            try
            {
                using var connection = new SqlConnection(_connectionString);
                connection.Open();

                return true;
            }
            catch (Exception ex)
            {
                AppLog.Log.Error("Error testing PHC SQL connection.", ex);

                return false;
            }
        }

        /// <summary>
        /// Inner join keeps only employees with a matching pe2 row, and the filter keeps status 1.
        /// Text columns are trimmed, and NULL dates become DateTime.MinValue through ReadDateTime.
        /// </summary>
        public List<PhcEmployeeDetailRow> GetActiveEmployeeDetails()
        {
            return ReadRows(@"
SET DATEFORMAT ymd;
SELECT pe.pestamp, pe.nome, pe.no, pe.morada, pe.nasc, pe.dataadm, pe.sexo, pe2.bino, pe.ncont, pe.sscodigo, pe.codpost, pe2.tele, pe2.email, pe2.tlmvl, pe.status
FROM pe
INNER JOIN pe2 ON pe.pestamp = pe2.pe2stamp
WHERE pe.status = 1;",
                reader => new PhcEmployeeDetailRow
                {
                    Stamp = ReadString(reader, "pestamp"),
                    Name = ReadString(reader, "nome"),
                    Number = ReadInt(reader, "no"),
                    Address = ReadString(reader, "morada"),
                    BirthDate = ReadDateTime(reader, "nasc"),
                    AdmissionDate = ReadDateTime(reader, "dataadm"),
                    Gender = ReadString(reader, "sexo"),
                    IdentityCard = ReadString(reader, "bino"),
                    FiscalNumber = ReadString(reader, "ncont"),
                    SocialSecurity = ReadString(reader, "sscodigo"),
                    PostalCode = ReadString(reader, "codpost"),
                    Phone = ReadString(reader, "tele"),
                    Email = ReadString(reader, "email"),
                    Mobile = ReadString(reader, "tlmvl")
                });
        }

        /// <summary>
        /// Runs caller-supplied SQL unchanged and returns the first column of each row as a trimmed
        /// string; NULL becomes an empty string and any failure gives the rows read so far.
        /// </summary>
        public List<string> GetStamps(string sql)
        {
            return ReadRows(sql, reader => ReadString(reader, 0));
        }

        /// <summary>
        /// Factor is read through ReadDecimal, so a NULL factor comes back as 0.
        /// </summary>
        public List<PhcCodeRow> GetExtraHourTypes()
        {
            return ReadRows(
                "SET DATEFORMAT ymd; SELECT hshestamp, codigo, descricao, factor FROM HSHE;",
                reader => new PhcCodeRow
                {
                    Stamp = ReadString(reader, "hshestamp"),
                    Code = ReadString(reader, "codigo"),
                    Description = ReadString(reader, "descricao"),
                    Factor = ReadDecimal(reader, "factor")
                });
        }

        /// <summary>
        /// Uses the same row class as extra hour types but reads no factor, so Factor stays at its
        /// default of 0.
        /// </summary>
        public List<PhcCodeRow> GetAbsenceTypes()
        {
            return ReadRows(
                "SET DATEFORMAT ymd; SELECT tystamp, codigo, descricao FROM TY;",
                reader => new PhcCodeRow
                {
                    Stamp = ReadString(reader, "tystamp"),
                    Code = ReadString(reader, "codigo"),
                    Description = ReadString(reader, "descricao")
                });
        }

        /// <summary>
        /// Returns Execute's result, which is true once the statement runs even if an UPDATE
        /// matched no row with that stamp.
        /// </summary>
        public bool UpsertExtraHourType(string stamp, string code, string description, decimal factor, bool update)
        {
            // The INSERT fills the extra fixed columns; the UPDATE changes only code, description
            // and factor and never those fixed columns.
            var sql = update
                ? "SET DATEFORMAT ymd; UPDATE HSHE SET codigo = @code, descricao = @description, factor = @factor WHERE hshestamp = @stamp;"
                : "SET DATEFORMAT ymd; INSERT INTO HSHE ([hshestamp], [codigo], [descricao], [factor], [cm], [cmdesc], [usrinis], [ousrinis]) VALUES (@stamp, @code, @description, @factor, 11, 'Trabalho Suplementar', 'ADM', 'ADM');";

            return Execute(sql, command =>
            {
                command.Parameters.AddWithValue("@stamp", stamp);
                // A null code or description is stored as an empty string rather than NULL.
                command.Parameters.AddWithValue("@code", code ?? string.Empty);
                command.Parameters.AddWithValue("@description", description ?? string.Empty);
                command.Parameters.AddWithValue("@factor", factor);
            });
        }

        /// <summary>
        /// Same pattern as UpsertExtraHourType, but without a factor.
        /// </summary>
        public bool UpsertAbsenceType(string stamp, string code, string description, bool update)
        {
            var sql = update
                ? "SET DATEFORMAT ymd; UPDATE TY SET codigo = @code, descricao = @description WHERE tystamp = @stamp;"
                : "SET DATEFORMAT ymd; INSERT INTO TY ([tystamp], [codigo], [descricao], [usrinis], [ousrinis]) VALUES (@stamp, @code, @description, 'ADM', 'ADM');";

            return Execute(sql, command =>
            {
                command.Parameters.AddWithValue("@stamp", stamp);
                command.Parameters.AddWithValue("@code", code ?? string.Empty);
                command.Parameters.AddWithValue("@description", description ?? string.Empty);
            });
        }

        /// <summary>
        /// The row is written to HS with fixed type columns. An update rewrites every field of the
        /// row matched by stamp.
        /// </summary>
        public bool UpsertExtraHours(
            string stamp,
            string employeeName,
            DateTime date,
            string employeeNumber,
            string typeCode,
            string typeDescription,
            decimal quantity,
            decimal factor,
            bool update)
        {
            var sql = update
                ? @"SET DATEFORMAT ymd;
UPDATE HS SET [nome] = @name, [data] = @date, [ntipo1] = 'Horas Extraordinárias', [no] = @number, [ntipo] = 1, [hshecod] = @code, [tipohora] = @typeName, [horas] = @quantity, [obs] = 'app time', [factor] = @factor
WHERE [hsstamp] = @stamp;"
                : @"SET DATEFORMAT ymd;
INSERT INTO HS ([hsstamp], [nome], [data], [ntipo1], [no], [ntipo], [hshecod], [tipohora], [horas], [obs], [factor], [usrinis], [ousrinis])
VALUES (@stamp, @name, @date, 'Horas Extraordinárias', @number, 1, @code, @typeName, @quantity, 'app time', @factor, 'ADM', 'ADM');";

            return Execute(sql, command =>
            {
                command.Parameters.AddWithValue("@stamp", stamp);
                command.Parameters.AddWithValue("@name", employeeName ?? string.Empty);
                // Only the date part is sent, so a time of day on the argument never reaches the
                // database.
                command.Parameters.AddWithValue("@date", date.Date);
                command.Parameters.AddWithValue("@number", employeeNumber ?? string.Empty);
                command.Parameters.AddWithValue("@code", typeCode ?? string.Empty);
                command.Parameters.AddWithValue("@typeName", typeDescription ?? string.Empty);
                command.Parameters.AddWithValue("@quantity", quantity);
                command.Parameters.AddWithValue("@factor", factor);
            });
        }

        /// <summary>
        /// Writes an absence row to HS. The month and year columns come from the date argument, and
        /// missing hours are written only when given.
        /// </summary>
        public bool UpsertAbsence(
            string stamp,
            string employeeName,
            DateTime date,
            string employeeNumber,
            bool discountSalary,
            bool justified,
            bool discountMeal,
            int days,
            string reasonCode,
            string reasonName,
            string missingHours,
            bool update)
        {
            // When missingHours is null or empty, all three fragments are empty and the column is
            // neither set nor inserted, so an UPDATE leaves its existing value. With "2", the
            // UPDATE gains ", horasfalta = @hours".
            var missingHoursUpdate = string.IsNullOrEmpty(missingHours) ? string.Empty : ", horasfalta = @hours";
            var missingHoursInsertColumn = string.IsNullOrEmpty(missingHours) ? string.Empty : ", horasfalta";
            var missingHoursInsertValue = string.IsNullOrEmpty(missingHours) ? string.Empty : ", @hours";
            // The fragments are added just before the WHERE clause and at the end of the column
            // and value lists, so the INSERT's columns and values stay in the same order.
            var sql = update
                ? "SET DATEFORMAT ymd; UPDATE HS SET [nome] = @name, [data] = @date, [ntipo1] = 'Faltas', [no] = @number, [ntipo] = 2, [obs] = 'app time', [desconta] = @discountSalary, [just] = @justified, [refe] = @meal, [fdia] = @days, [ocorrencia] = 1, [tyfalta] = @reasonCode, [tydescricao] = @reasonName, [nfmes] = @month, [fmes] = @month, [fano] = @year, [anabsen] = 1" + missingHoursUpdate + " WHERE [hsstamp] = @stamp;"
                : "SET DATEFORMAT ymd; INSERT INTO HS ([hsstamp], [nome], [data], [ntipo1], [no], [ntipo], [obs], [desconta], [just], [refe], [fdia], [ocorrencia], [tyfalta], [tydescricao], [nfmes], [fmes], [fano], [anabsen], [usrinis], [ousrinis]" + missingHoursInsertColumn + ") VALUES (@stamp, @name, @date, 'Faltas', @number, 2, 'app time', @discountSalary, @justified, @meal, @days, 1, @reasonCode, @reasonName, @month, @month, @year, 1, 'ADM', 'ADM'" + missingHoursInsertValue + ");";

            return Execute(sql, command =>
            {
                command.Parameters.AddWithValue("@stamp", stamp);
                command.Parameters.AddWithValue("@name", employeeName ?? string.Empty);
                command.Parameters.AddWithValue("@date", date.Date);
                command.Parameters.AddWithValue("@number", employeeNumber ?? string.Empty);
                // Booleans are sent as 1 or 0 integers.
                command.Parameters.AddWithValue("@discountSalary", discountSalary ? 1 : 0);
                command.Parameters.AddWithValue("@justified", justified ? 1 : 0);
                command.Parameters.AddWithValue("@meal", discountMeal ? 1 : 0);
                command.Parameters.AddWithValue("@days", days);
                command.Parameters.AddWithValue("@reasonCode", reasonCode ?? string.Empty);
                command.Parameters.AddWithValue("@reasonName", reasonName ?? string.Empty);
                // @month is used for both nfmes and fmes; an absence dated in March writes 3 to
                // both and its year to fano.
                command.Parameters.AddWithValue("@month", date.Month);
                command.Parameters.AddWithValue("@year", date.Year);

                // @hours is bound only when the fragments reference it, so the parameter set
                // always matches the SQL text.
                if (!string.IsNullOrEmpty(missingHours))
                {
                    command.Parameters.AddWithValue("@hours", missingHours);
                }
            });
        }

        /// <summary>
        /// Writes a vacation row to FP marked as closed. Year and month come from the start date
        /// only.
        /// </summary>
        public bool UpsertVacation(
            string stamp,
            DateTime startDate,
            DateTime endDate,
            string employeeNumber,
            int days,
            bool update)
        {
            // @year fills both ano and pano, and there is no name column on this table.
            var sql = update
                ? @"SET DATEFORMAT ymd;
UPDATE FP SET [no] = @number, [datai] = @start, [dataf] = @end, [ano] = @year, [dias] = @days, [pmes] = @month, [pano] = @year, [fechado] = 1, [obs] = 'app time'
WHERE [fpstamp] = @stamp;"
                : @"SET DATEFORMAT ymd;
INSERT INTO FP ([fpstamp], [no], [datai], [dataf], [ano], [dias], [pmes], [pano], [fechado], [obs], [usrinis], [ousrinis])
VALUES (@stamp, @number, @start, @end, @year, @days, @month, @year, 1, 'app time', 'ADM', 'ADM');";

            return Execute(sql, command =>
            {
                command.Parameters.AddWithValue("@stamp", stamp);
                command.Parameters.AddWithValue("@number", employeeNumber ?? string.Empty);
                command.Parameters.AddWithValue("@start", startDate.Date);
                command.Parameters.AddWithValue("@end", endDate.Date);
                // A period starting in December and ending in January is stored under the start's
                // year and December.
                command.Parameters.AddWithValue("@year", startDate.Year);
                command.Parameters.AddWithValue("@month", startDate.Month);
                command.Parameters.AddWithValue("@days", days);
            });
        }

        /// <summary>
        /// Writes a meal allowance row to HS. The total is quantity times unit value.
        /// </summary>
        public bool UpsertMealAllowance(
            string stamp,
            string employeeName,
            DateTime date,
            string employeeNumber,
            int quantity,
            double unitValue,
            bool update)
        {
            // Computed in double, e.g. 20 × 4.77 gives about 95.4, sent below as "95.40".
            var amount = quantity * unitValue;
            // An update changes only quantity, note, unit value and amount. The name, date and
            // number parameters are still bound below but unused by that text.
            var sql = update
                ? "SET DATEFORMAT ymd; UPDATE HS SET rqtt = @quantity, [obs] = 'app time', ervu = @unit, ere = @amount WHERE [hsstamp] = @stamp;"
                : @"SET DATEFORMAT ymd;
INSERT INTO HS ([hsstamp], [nome], [data], [ntipo1], [no], [ntipo], [hshecod], [tipohora], [horas], [obs], [factor], [usrinis], [ousrinis], cr, rem, rqtt, ervu, ere, hs3tipo)
VALUES (@stamp, @name, @date, 'Movimentos Variáveis', @number, 3, '0', '', 1, 'app time', 0, 'ADM', 'ADM', '25', 'Subsídio de Refeição', @quantity, @unit, @amount, '1');";

            return Execute(sql, command =>
            {
                command.Parameters.AddWithValue("@stamp", stamp);
                command.Parameters.AddWithValue("@name", employeeName ?? string.Empty);
                command.Parameters.AddWithValue("@date", date.Date);
                command.Parameters.AddWithValue("@number", employeeNumber ?? string.Empty);
                command.Parameters.AddWithValue("@quantity", quantity);
                // Unit and amount are sent as two-decimal strings in invariant culture, so the
                // separator is always a dot whatever the machine's locale.
                command.Parameters.AddWithValue("@unit", unitValue.ToString("F2", CultureInfo.InvariantCulture));
                command.Parameters.AddWithValue("@amount", amount.ToString("F2", CultureInfo.InvariantCulture));
            });
        }

        /// <summary>
        /// Shared runner for single write statements. It opens a new connection, lets the caller
        /// bind parameters, and executes without reading the affected-row count.
        /// </summary>
        private bool Execute(string sql, Action<SqlCommand> bind)
        {
            try
            {
                using var connection = new SqlConnection(_connectionString);
                using var command = connection.CreateCommand();
                command.CommandText = sql;
                // Allows 120 seconds per statement instead of the client default.
                command.CommandTimeout = 120;
                // Parameters are bound before Open, so a binding failure never opens a connection.
                bind(command);
                connection.Open();
                // Any SQL error, including a constraint violation on INSERT, is caught below and
                // logged, and the method returns false.
                command.ExecuteNonQuery();

                return true;
            }
            catch (Exception ex)
            {
                AppLog.Log.Error("Error writing PHC SQL.", ex);

                return false;
            }
        }

        /// <summary>
        /// NULL becomes 0; other values are converted with invariant culture, so a numeric string
        /// such as "42" also becomes 42.
        /// </summary>
        private static int ReadInt(SqlDataReader reader, string name)
        {
            var value = reader[name];

            return value == DBNull.Value
                ? 0
                : Convert.ToInt32(value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// NULL becomes 0, which callers cannot tell apart from a stored zero.
        /// </summary>
        private static decimal ReadDecimal(SqlDataReader reader, string name)
        {
            var value = reader[name];

            return value == DBNull.Value
                ? 0
                : Convert.ToDecimal(value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Reads by position, for queries such as GetStamps whose column name is not known.
        /// </summary>
        private static string ReadString(SqlDataReader reader, int ordinal)
        {
            var value = reader[ordinal];

            // Trim removes padding from values read out of fixed-width text columns.
            return value == DBNull.Value ? string.Empty : value.ToString().Trim();
        }

        /// <summary>
        /// Builds a SQL login connection string; each call site then opens and disposes its own
        /// connection from it.
        /// </summary>
        public PhcExternalDataReader(string sqlInstance, string sqlDatabase, string sqlLogin, string sqlPassword)
        {
            var builder = new SqlConnectionStringBuilder
            {
                DataSource = sqlInstance,
                InitialCatalog = sqlDatabase,
                UserID = sqlLogin,
                Password = sqlPassword,
                TrustServerCertificate = true
            };

            // The builder escapes the parts, so values containing semicolons or quotes stay valid
            // within the string.
            _connectionString = builder.ConnectionString;
        }

        /// <summary>
        /// Returns only rows where inactivo is '0', sorted by fref.
        /// </summary>
        public List<PhcTaskRow> GetActiveTasks()
        {
            return ReadRows(@"
SET DATEFORMAT ymd;
SELECT u_nos, fref, nmfref, u_nome, u_no, u_desc
FROM obras
WHERE inactivo = '0'
ORDER BY fref;",
                reader => new PhcTaskRow
                {
                    ExternalCode = ReadString(reader, "u_nos"),
                    Reference = ReadString(reader, "fref"),
                    ReferenceName = ReadString(reader, "nmfref"),
                    CostCenterName = ReadString(reader, "u_nome"),
                    CostCenterCode = ReadString(reader, "u_no"),
                    Description = ReadString(reader, "u_desc")
                });
        }

        /// <summary>
        /// Reads every article with no filter, sorted by code.
        /// </summary>
        public List<PhcArticleRow> GetArticles()
        {
            return ReadRows(@"
SET DATEFORMAT ymd;
SELECT familia, ref, design
FROM artigos
ORDER BY ref;",
                reader => new PhcArticleRow
                {
                    Family = ReadString(reader, "familia"),
                    Code = ReadString(reader, "ref"),
                    Name = ReadString(reader, "design")
                });
        }

        /// <summary>
        /// Menus come from a stored procedure in the cantina database rather than a table; the
        /// names data and u_ementa must match its result columns.
        /// </summary>
        public List<PhcCanteenMenuRow> GetCanteenMenus()
        {
            return ReadRows(
                "exec cantina.[dbo].[sp_cantina_ementas] ''",
                reader => new PhcCanteenMenuRow
                {
                    Date = ReadDateTime(reader, "data"),
                    Name = ReadString(reader, "u_ementa")
                });
        }

        /// <summary>
        /// Reads canteen users from a stored procedure, keeping employee numbers as strings.
        /// </summary>
        public List<PhcCanteenEmployeeRow> GetCanteenEmployees()
        {
            return ReadRows(
                "exec [cantina].[dbo].[sp_cantina_utentes2] 0, ''",
                reader => new PhcCanteenEmployeeRow
                {
                    Number = ReadString(reader, "no"),
                    Name = ReadString(reader, "nome"),
                    Company = ReadString(reader, "empresa"),
                    Type = ReadString(reader, "tipo"),
                    Status = ReadString(reader, "dstatus")
                });
        }

        /// <summary>
        /// Inserts each reservation as its own row and returns false on the first failure.
        /// </summary>
        public bool ExportCanteenReservations(IReadOnlyList<CanteenPhcReservationExportModel> reservations)
        {
            // Nothing to send counts as success, and no connection is opened.
            if (reservations == null || reservations.Count == 0)
            {
                return true;
            }

            try
            {
                using var connection = new SqlConnection(_connectionString);
                // One connection is opened for the whole batch, and there is no transaction around
                // the loop. Rows inserted before a failure stay in the table.
                connection.Open();

                foreach (var reservation in reservations)
                {
                    // A new command per reservation keeps each row's parameters apart.
                    using var command = connection.CreateCommand();
                    command.CommandText = @"
SET DATEFORMAT ymd;
INSERT INTO cantina.[dbo].[cmarcacoes]
    (empresa, nome, no, dstatus, tipo, ementa, ecomplemento1, ecomplemento2, rdata, marcada)
VALUES
    (@Company, @Name, @Number, @Position, @EmployeeGroupDescription, @Plate, '', '', @ReservationDate, '1');";
                    command.CommandTimeout = 120;
                    command.Parameters.AddWithValue("@Company", reservation.EmployeeGroup ?? string.Empty);
                    command.Parameters.AddWithValue("@Name", reservation.Name ?? string.Empty);
                    // Number is bound as is, with no null replacement.
                    command.Parameters.AddWithValue("@Number", reservation.Number);
                    command.Parameters.AddWithValue("@Position", reservation.Position ?? string.Empty);
                    command.Parameters.AddWithValue("@EmployeeGroupDescription", reservation.EmployeeGroupDescription ?? string.Empty);
                    command.Parameters.AddWithValue("@Plate", reservation.Plate ?? string.Empty);
                    // The time of day is dropped before the reservation date is sent.
                    command.Parameters.AddWithValue("@ReservationDate", reservation.Date.Date);
                    command.ExecuteNonQuery();
                }

                return true;
            }
            catch (Exception ex)
            {
                AppLog.Log.Error("Error exporting PHC canteen reservations.", ex);

                return false;
            }
        }

        /// <summary>
        /// Generic reader behind every query method. On an error it logs and returns the rows
        /// mapped so far, which may be none, so callers cannot tell a failure from an empty table.
        /// </summary>
        private List<T> ReadRows<T>(string sql, Func<SqlDataReader, T> map)
        {
            var rows = new List<T>();

            try
            {
                using var connection = new SqlConnection(_connectionString);
                using var command = connection.CreateCommand();
                command.CommandText = sql;
                command.CommandTimeout = 120;
                connection.Open();

                // Reading starts only after the connection is open. The reader, command and
                // connection are disposed in reverse order at the end of the try block.
                using var reader = command.ExecuteReader();

                while (reader.Read())
                {
                    rows.Add(map(reader));
                }
            }
            catch (Exception ex)
            {
                // Errors thrown by the map lambda, such as a missing column name, also land here.
                AppLog.Log.Error("Error reading PHC external data.", ex);
            }

            // Never null: an empty list is created before the try.
            return rows;
        }

        /// <summary>
        /// Name-based twin of the ordinal overload, with the same NULL and trim rules.
        /// </summary>
        private static string ReadString(SqlDataReader reader, string name)
        {
            var value = reader[name];

            return value == DBNull.Value ? string.Empty : value.ToString().Trim();
        }

        /// <summary>
        /// NULL becomes DateTime.MinValue, so callers check against that value to spot a missing
        /// date.
        /// </summary>
        private static DateTime ReadDateTime(SqlDataReader reader, string name)
        {
            var value = reader[name];

            // A DateTime value passes through unchanged; a string value is parsed with the current
            // culture.
            return value == DBNull.Value ? DateTime.MinValue : Convert.ToDateTime(value);
        }
    }

    /// <summary>
    /// Holds one employee joined from pe and pe2. Strings start empty, so unmapped text is never
    /// null.
    /// </summary>
    public sealed class PhcEmployeeDetailRow
    {
        public string Stamp { get; set; } = string.Empty;
        public string Name { get; set; } = string.Empty;
        public int Number { get; set; }
        public string Address { get; set; } = string.Empty;
        public DateTime BirthDate { get; set; }
        public DateTime AdmissionDate { get; set; }
        public string Gender { get; set; } = string.Empty;
        public string IdentityCard { get; set; } = string.Empty;
        public string FiscalNumber { get; set; } = string.Empty;
        public string SocialSecurity { get; set; } = string.Empty;
        public string PostalCode { get; set; } = string.Empty;
        public string Phone { get; set; } = string.Empty;
        public string Email { get; set; } = string.Empty;
        public string Mobile { get; set; } = string.Empty;
    }

    /// <summary>
    /// Shared by extra hour types and absence types; Factor is filled only for extra hour types.
    /// </summary>
    public sealed class PhcCodeRow
    {
        public string Stamp { get; set; } = string.Empty;
        public string Code { get; set; } = string.Empty;
        public string Description { get; set; } = string.Empty;
        public decimal Factor { get; set; }
    }

    /// <summary>
    /// One active entry from obras, keyed by the external code and reference.
    /// </summary>
    public sealed class PhcTaskRow
    {
        public string ExternalCode { get; set; } = string.Empty;
        public string Reference { get; set; } = string.Empty;
        public string ReferenceName { get; set; } = string.Empty;
        public string CostCenterName { get; set; } = string.Empty;
        public string CostCenterCode { get; set; } = string.Empty;
        public string Description { get; set; } = string.Empty;
    }

    /// <summary>
    /// One article with its family, code and name.
    /// </summary>
    public sealed class PhcArticleRow
    {
        public string Family { get; set; } = string.Empty;
        public string Code { get; set; } = string.Empty;
        public string Name { get; set; } = string.Empty;
    }

    /// <summary>
    /// One menu entry; Date is DateTime.MinValue when the procedure returns NULL.
    /// </summary>
    public sealed class PhcCanteenMenuRow
    {
        public DateTime Date { get; set; }
        public string Name { get; set; } = string.Empty;
    }

    /// <summary>
    /// One canteen user, with every field kept as text.
    /// </summary>
    public sealed class PhcCanteenEmployeeRow
    {
        public string Number { get; set; } = string.Empty;
        public string Name { get; set; } = string.Empty;
        public string Company { get; set; } = string.Empty;
        public string Type { get; set; } = string.Empty;
        public string Status { get; set; } = string.Empty;
    }
}
