/*
 * Reads and writes employee alert data: alert definitions and their employee links, queued email
 * and SMS rows, and warnings, all through one shared GenericRepository. Reads that join several
 * tables use QueryMultipleObjects. In those queries, empty Split columns mark where each table's
 * columns begin, and a mapper builds one result object from the parts. The two queue methods first
 * look for an equivalent existing row and write only when none is found, returning 1 when a row is
 * written and 0 otherwise.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using track.application.Dtos.Aggregates;
using track.application.Helpers;
using track.application.Interfaces;
using track.application.Models;
using track.application.ViewModels;
using track.domain.Entities;

namespace track.infrastructure.data.Repositories
{
    public class AlertRepository : IAlertRepository
    {
        private readonly GenericRepository _repository;

        public AlertRepository(GenericRepository repository)
        {
            _repository = repository;
        }

        /// <summary>
        /// Returns the employee's live links to active alerts of the given type, each paired with
        /// its alert definition.
        /// </summary>
        public List<EmployeeAlertWithAlertDto> GetEmployeeAlertWithAlertListDto(Guid idEmployee, Guid idAlertType)
        {
            var query = $@"
                SET DATEFORMAT ymd
                SELECT a.*, '' AS Split1, ea.*
                FROM Alerts a
                JOIN EmployeesAlerts ea ON ea.idAlerts = a.idAlerts
                WHERE a.deletedAt IS NULL AND ea.deletedAt IS NULL
                    AND a.active = 1
                    AND ea.idEmployees = '{idEmployee}'
                    AND a.idAlertType = '{idAlertType}'; ";

            // The columns before the Split1 marker become the AlertDto and the rest become the
            // EmployeeAlertDto, in the order given by the type array.
            return _repository.QueryMultipleObjects<EmployeeAlertWithAlertDto>(
                query,
                new[] { typeof(AlertDto), typeof(EmployeeAlertDto) },
                objects =>
                {
                    var alertDto = (AlertDto)objects[0];
                    var employeeAlertDto = (EmployeeAlertDto)objects[1];

                    return new EmployeeAlertWithAlertDto
                    {
                        Alert = alertDto,
                        EmployeeAlert = employeeAlertDto
                    };
                },
                null,
                "Split1").ToList();
        }

        /// <summary>
        /// Lists the emails already sent for the given employees whose send time falls between
        /// startDate and endDate, both ends included, ordered by send time. Rows that were never
        /// sent have a null dateSend and are excluded.
        /// </summary>
        public List<AlertEmailViewModel> GetAlertEmailViewModelList(List<Guid> idEmployeesList, DateTime startDate, DateTime endDate)
        {
            var query = $@"
                SET DATEFORMAT ymd;
                SELECT 
                    ae.idAlertsEmail AS IdAlertsEmail,
                    ae.idEmployeesAlerts AS IdEmployeesAlerts,
                    ea.idEmployees AS IdEmployee,
                    ea.idAlerts AS IdAlerts,
                    ae.emailsToSend AS EmailsToSend,
                    ae.subjecToSend AS SubjecToSend,
                    ae.bodyToSend AS BodyToSend,
                    ae.attachPath AS AttachPath,
                    ae.dateSend AS DateSend
                FROM AlertsEmail ae
                INNER JOIN EmployeesAlerts ea ON ae.idEmployeesAlerts = ea.idEmployeesAlerts
                WHERE 
                    ae.deletedAt IS NULL 
                    AND ae.dateSend IS NOT NULL
                    AND ea.idEmployees IN ({DomainLogicHelper.ListGuidToStringSql(idEmployeesList)})
                    AND ae.dateSend BETWEEN '{DateTimeHelper.DateTimeToString(startDate)}' AND '{DateTimeHelper.DateTimeToString(endDate)}'
                ORDER BY ae.dateSend";

            return _repository.QueryCustom<AlertEmailViewModel>(query).ToList();
        }

        public List<AlertsEmailDto> GetAlertsEmailListDtoBySendOnDate(string emailsToSend, string subjecToSend, string bodyToSend)
        {
            // Matches recipients, subject and body exactly, but only among rows created on today's
            // local date, which is built from DateTime.Now at call time.
            var query = $@"
                SET DATEFORMAT ymd;
                SELECT *
                FROM AlertsEmail
                WHERE deletedAt IS NULL
                AND emailsToSend = @EmailsToSend AND subjecToSend = @SubjecToSend AND bodyToSend = @BodyToSend AND CAST(createdAt as DATE) = CAST('{DateTime.Now.ToString("yyyy-MM-dd")}' as DATE);";

            return _repository.QueryCustom<AlertsEmailDto>(query, new
            {
                EmailsToSend = emailsToSend,
                SubjecToSend = subjecToSend,
                BodyToSend = bodyToSend
            }).ToList();
        }

        public List<WarningDto> GetWarningListDtoByEmployee(Guid idEmployee)
        {
            // Includes warnings addressed directly to the employee and warnings linked through
            // live EmployeeWarnings rows, ordered by publishDate and then by title.
            var query = $@"
                SET DATEFORMAT ymd;
                SELECT *
                FROM Warnings
                WHERE deletedAt IS NULL
                AND (idEmployees = '{idEmployee}' OR (idWarnings in (SELECT idWarnings FROM EmployeeWarnings WHERE deletedAt IS NULL AND idEmployees = '{idEmployee}')))
                ORDER BY publishDate, title;";

            return _repository.QueryCustom<WarningDto>(query).ToList();
        }

        public List<WarningDto> GetTopPublishedWarnings(int count)
        {
            // A zero or negative count returns an empty list without querying.
            if (count <= 0)
            {
                return new List<WarningDto>();
            }

            // TOP takes its row count from the @Count parameter, and publishDate <= @Now leaves
            // out warnings scheduled for the future. The newest warnings come first.
            var query = @"
                SET DATEFORMAT ymd;
                SELECT TOP (@Count) *
                FROM Warnings
                WHERE deletedAt IS NULL
                    AND publishDate <= @Now
                ORDER BY publishDate DESC, title;";

            return _repository.QueryCustom<WarningDto>(query, new
            {
                Count = count,
                Now = DateTime.Now
            }).ToList();
        }

        public List<EmployeeAlertProcessingModel> GetDueEmployeeAlerts(DateTime processDate, IReadOnlyList<Guid> supportedAlertTypes)
        {
            // A null or empty type list returns early. Without this, the IN list below would be
            // empty, which is not valid SQL.
            if (supportedAlertTypes == null || supportedAlertTypes.Count == 0)
            {
                return new List<EmployeeAlertProcessingModel>();
            }

            var alertTypesSql = DomainLogicHelper.ListGuidToStringSql(supportedAlertTypes.ToList());
            // Selects live, active alerts of the supported types whose employee link has never
            // been processed or was last processed before processDate. The employee must be
            // enabled, and the employee and department rows must be undeleted.
            var query = $@"
                SET DATEFORMAT ymd;
                SELECT ea.*, '' AS Split1, a.*, '' AS Split2, e.*, '' AS Split3, d.name AS DepartmentName
                FROM EmployeesAlerts ea
                INNER JOIN Alerts a ON ea.idAlerts = a.idAlerts
                INNER JOIN Employees e ON ea.idEmployees = e.idEmployees
                INNER JOIN Department d ON d.idDepartment = e.idDepartment
                WHERE e.enable = 'True'
                    AND e.typeOfApproval IN (0, 3, 4)
                    AND ea.deletedAt IS NULL
                    AND a.deletedAt IS NULL
                    AND e.deletedAt IS NULL
                    AND d.deletedAt IS NULL
                    AND (ea.lastProcess < '{DateTimeHelper.DateTimeToString(processDate)}' OR ea.lastProcess IS NULL)
                    AND a.active = 1
                    AND a.idAlertType IN ({alertTypesSql});";

            // The three Split markers cut each row into four parts. The fourth part holds only
            // DepartmentName and is read into a temporary EmployeeAlertProcessingModel, whose
            // value is copied into the result.
            return _repository.QueryMultipleObjects<EmployeeAlertProcessingModel>(
                    query,
                    new[] { typeof(EmployeeAlertDto), typeof(AlertDto), typeof(EmployeeDto), typeof(EmployeeAlertProcessingModel) },
                    objects =>
                    {
                        return new EmployeeAlertProcessingModel
                        {
                            EmployeeAlert = (EmployeeAlertDto)objects[0],
                            Alert = (AlertDto)objects[1],
                            Employee = (EmployeeDto)objects[2],
                            DepartmentName = ((EmployeeAlertProcessingModel)objects[3]).DepartmentName
                        };
                    },
                    null,
                    "Split1,Split2,Split3")
                .ToList();
        }

        /// <summary>
        /// Queues an alert email unless an equivalent one exists. With mergeEmailsIntoOne, an
        /// unsent row for the same employee alert absorbs the new body (joined with a space) and
        /// keeps its own recipients, subject and attachment. The Update result then decides between
        /// 1 and 0.
        /// </summary>
        public int QueueAlertEmail(Guid idEmployeesAlerts, string emailsToSend, string subjectToSend, string bodyToSend, string attachPath, bool checkOnlyEmail, bool checkEmailSendOnDate, bool mergeEmailsIntoOne)
        {
            if (mergeEmailsIntoOne)
            {
                var pendingAlertEmail = _repository.QueryCustom<AlertsEmailDto>(
                        "SELECT * FROM AlertsEmail WHERE deletedAt IS NULL AND dateSend IS NULL AND idEmployeesAlerts = @IdEmployeesAlerts",
                        new { IdEmployeesAlerts = idEmployeesAlerts })
                    .FirstOrDefault();

                if (pendingAlertEmail != null)
                {
                    pendingAlertEmail.BodyToSend = pendingAlertEmail.BodyToSend + " " + bodyToSend;
                    pendingAlertEmail.UpdatedAt = DateTime.Now;
                    return _repository.Update(pendingAlertEmail) ? 1 : 0;
                }
            }

            // By default, any live row with the same recipients, subject and body counts as a
            // duplicate, whether or not it was sent and whatever its date.
            var query = @"
                SET DATEFORMAT ymd;
                SELECT *
                FROM AlertsEmail
                WHERE deletedAt IS NULL
                    AND emailsToSend = @EmailsToSend
                    AND subjecToSend = @SubjectToSend
                    AND bodyToSend = @BodyToSend";

            // checkOnlyEmail widens the test to any live row with the same recipients. The date
            // limit applies only when checkOnlyEmail is false, so passing both flags gives a
            // recipients-only check with no date limit.
            if (checkOnlyEmail)
            {
                query = @"
                    SET DATEFORMAT ymd;
                    SELECT *
                    FROM AlertsEmail
                    WHERE deletedAt IS NULL
                        AND emailsToSend = @EmailsToSend";
            }
            else if (checkEmailSendOnDate)
            {
                query += " AND CAST(createdAt as DATE) = CAST(@CreatedAt as DATE)";
            }

            var isDuplicated = _repository.QueryCustom<AlertsEmailDto>(query, new
            {
                EmailsToSend = emailsToSend,
                SubjectToSend = subjectToSend,
                BodyToSend = bodyToSend,
                CreatedAt = DateTime.Now
            }).Any();

            if (isDuplicated)
            {
                return 0;
            }

            // DateSend is left unset, so the new row counts as pending and a later call with
            // mergeEmailsIntoOne can append to it.
            var alertEmail = new AlertsEmailDto
            {
                IdEmployeesAlerts = idEmployeesAlerts,
                EmailsToSend = emailsToSend,
                SubjecToSend = subjectToSend,
                BodyToSend = bodyToSend,
                AttachPath = attachPath,
                CreatedAt = DateTime.Now
            };

            return _repository.Insert(alertEmail) ? 1 : 0;
        }

        public int QueueAlertSms(Guid idEmployeesAlerts, string numberToSend, string messageToSend, bool checkSmsSendOnDate)
        {
            // By default, an SMS is a duplicate when a live row with the same number and message
            // is still unsent or was sent within the last 30 minutes. For example, one sent 20
            // minutes ago blocks the new row, and one sent 40 minutes ago does not.
            var query = @"
                SET DATEFORMAT ymd;
                SELECT *
                FROM AlertsSMS
                WHERE deletedAt IS NULL
                    AND numberToSend = @NumberToSend
                    AND messageToSend = @MessageToSend
                    AND (dateSend IS NULL OR dateSend > @ToleranceDate)";

            // With this flag, the 30-minute rule is replaced: any live row with the same number
            // and message created on today's date blocks the new one.
            if (checkSmsSendOnDate)
            {
                query = @"
                    SET DATEFORMAT ymd;
                    SELECT *
                    FROM AlertsSMS
                    WHERE deletedAt IS NULL
                        AND numberToSend = @NumberToSend
                        AND messageToSend = @MessageToSend
                        AND CAST(createdAt as DATE) = CAST(@CreatedAt as DATE)";
            }

            var isDuplicated = _repository.QueryCustom<AlertsSMSDto>(query, new
            {
                NumberToSend = numberToSend,
                MessageToSend = messageToSend,
                ToleranceDate = DateTime.Now.AddMinutes(-30),
                CreatedAt = DateTime.Now
            }).Any();

            if (isDuplicated)
            {
                return 0;
            }

            var alertSms = new AlertsSMSDto
            {
                IdEmployeesAlerts = idEmployeesAlerts,
                NumberToSend = numberToSend,
                MessageToSend = messageToSend,
                CreatedAt = DateTime.Now
            };

            return _repository.Insert(alertSms) ? 1 : 0;
        }

        /// <summary>
        /// Returns the time of the employee alert's latest email, using dateSend or, for unsent
        /// rows, createdAt. It returns null when the link has no live email rows.
        /// </summary>
        public DateTime? GetLastAlertEmailDate(Guid idEmployeesAlerts)
        {
            var query = @"
                SET DATEFORMAT ymd;
                SELECT TOP 1 COALESCE(dateSend, createdAt) AS Date
                FROM AlertsEmail
                WHERE deletedAt IS NULL
                    AND idEmployeesAlerts = @IdEmployeesAlerts
                ORDER BY COALESCE(dateSend, createdAt) DESC";

            var result = _repository.QueryCustom<DateOnlyDto>(query, new { IdEmployeesAlerts = idEmployeesAlerts })
                .FirstOrDefault();

            return result?.Date;
        }

        public int GetTotalSmsSent()
        {
            // Adds the sent rows of AlertsSMS and ManualSMS, so deleted and still-pending messages
            // are not counted.
            var query = @"
                SELECT
                    (SELECT COUNT(*) FROM AlertsSMS WHERE deletedAt IS NULL AND dateSend IS NOT NULL)
                    +
                    (SELECT COUNT(*) FROM ManualSMS WHERE deletedAt IS NULL AND dateSend IS NOT NULL);";

            return _repository.QueryScalar<int>(query);
        }

        /// <summary>
        /// Receives the single aliased Date column of the last-email query.
        /// </summary>
        private sealed class DateOnlyDto
        {
            public DateTime Date { get; set; }
        }
    }
}
