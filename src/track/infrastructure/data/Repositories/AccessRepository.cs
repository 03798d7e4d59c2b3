/*
 * Soft-deletes time-zone schedule rows for employees, groups and visitors, and reads access
 * schedules and granted movements, all through one shared GenericRepository. Each delete method
 * builds a single FROM/WHERE fragment. It reuses that fragment in an UPDATE that stamps deletedAt
 * with the current time and in a SELECT of the same rows, then passes both to UpdateDeleteCustom
 * with the key column and table name. The device-based deletes also append a door or floor
 * condition from BuildScheduleAccessFilter. The read methods pass their values as named parameters
 * to QueryCustom, and column aliases map the rows onto the shared row DTOs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using track.application.Dtos.Helpers;
using track.application.Helpers;
using track.application.Interfaces;
using track.domain;

namespace track.infrastructure.data.Repositories
{
    /// <summary>
    /// Holds no state besides the injected repository, so each call is independent of earlier
    /// calls.
    /// </summary>
    public class AccessRepository : IAccessRepository
    {
        private readonly GenericRepository _repository;

        public AccessRepository(GenericRepository repository)
        {
            _repository = repository;
        }

        /// <summary>
        /// Soft-deletes the live employee schedule rows for this time zone whose period overlaps
        /// startDate..endDate, and returns whatever UpdateDeleteCustom reports.
        /// </summary>
        public bool DeleteEmployeeScheduleByTimeZone(Guid employeeId, Guid timeZoneId, DateTime startDate, DateTime endDate)
        {
            // A row matches when it lies inside the range, contains startDate, or contains
            // endDate; BETWEEN is inclusive at both ends. For a range of 10 to 20: a row 12–15
            // matches the first test, 5–12 the second, 15–25 the third and 1–30 both of the last
            // two, while 21–25 matches none. The deletedAt IS NULL test stops rows that are
            // already deleted from being stamped again.
            var where = $@"
                FROM TimeZonesEmployeesSchedules as ud
                WHERE ud.deletedAt IS NULL 
                AND ud.idEmployees = '{employeeId}' AND ud.idTimeZones = '{timeZoneId}'  
                AND ( (ud.startDate >= '{DateTimeHelper.DateTimeToString(startDate)}' AND ud.endDate <= '{DateTimeHelper.DateTimeToString(endDate)}')
                    OR
                    ('{DateTimeHelper.DateTimeToString(startDate)}' BETWEEN ud.startDate AND ud.endDate)
                    OR
                    ('{DateTimeHelper.DateTimeToString(endDate)}' BETWEEN ud.startDate AND ud.endDate)
                );";

            // SET DATEFORMAT ymd makes SQL Server read the quoted date literals in year-month-day
            // order instead of the session's language default.
            var query = $@"
                SET DATEFORMAT ymd;
                UPDATE ud
                SET ud.deletedAt = '{DateTimeHelper.DateTimeNowToString()}'
                {where}";

            // Once the UPDATE has run, the stamped rows no longer meet deletedAt IS NULL, so this
            // SELECT returns them only if UpdateDeleteCustom runs it before the update.
            var querySelect = $@"
                SET DATEFORMAT ymd;
                SELECT ud.*
                {where}";

            // The key column and table name must match the table named in the fragment, because
            // UpdateDeleteCustom receives them separately from the SQL.
            return _repository.UpdateDeleteCustom(query, "idTimeZonesEmployeesSchedules", "TimeZonesEmployeesSchedules", querySelect);
        }

        /// <summary>
        /// Same overlap rule and soft delete as the employee version, but filtered on idGroups in
        /// TimeZonesGroupsSchedules.
        /// </summary>
        public bool DeleteGroupScheduleByTimeZone(Guid groupId, Guid timeZoneId, DateTime startDate, DateTime endDate)
        {
            var where = $@"
                FROM TimeZonesGroupsSchedules as ud
                WHERE ud.deletedAt IS NULL 
                AND ud.idGroups = '{groupId}' AND ud.idTimeZones = '{timeZoneId}'  
                AND ( (ud.startDate >= '{DateTimeHelper.DateTimeToString(startDate)}' AND ud.endDate <= '{DateTimeHelper.DateTimeToString(endDate)}')
                    OR
                    ('{DateTimeHelper.DateTimeToString(startDate)}' BETWEEN ud.startDate AND ud.endDate)
                    OR
                    ('{DateTimeHelper.DateTimeToString(endDate)}' BETWEEN ud.startDate AND ud.endDate)
                );";

            var query = $@"
                SET DATEFORMAT ymd;
                UPDATE ud
                SET ud.deletedAt = '{DateTimeHelper.DateTimeNowToString()}'
                {where}";

            var querySelect = $@"
                SET DATEFORMAT ymd;
                SELECT ud.*
                {where}";

            return _repository.UpdateDeleteCustom(query, "idTimeZonesGroupsSchedules", "TimeZonesGroupsSchedules", querySelect);
        }

        /// <summary>
        /// Same overlap rule and soft delete as the employee version, but filtered on idVisitors in
        /// TimeZonesVisitorsSchedules.
        /// </summary>
        public bool DeleteVisitorScheduleByTimeZone(Guid visitorId, Guid timeZoneId, DateTime startDate, DateTime endDate)
        {
            var where = $@"
                FROM TimeZonesVisitorsSchedules as ud
                WHERE ud.deletedAt IS NULL 
                AND ud.idVisitors = '{visitorId}' AND ud.idTimeZones = '{timeZoneId}'  
                AND ( (ud.startDate >= '{DateTimeHelper.DateTimeToString(startDate)}' AND ud.endDate <= '{DateTimeHelper.DateTimeToString(endDate)}')
                    OR
                    ('{DateTimeHelper.DateTimeToString(startDate)}' BETWEEN ud.startDate AND ud.endDate)
                    OR
                    ('{DateTimeHelper.DateTimeToString(endDate)}' BETWEEN ud.startDate AND ud.endDate)
                );";

            var query = $@"
                SET DATEFORMAT ymd;
                UPDATE ud
                SET ud.deletedAt = '{DateTimeHelper.DateTimeNowToString()}'
                {where}";

            var querySelect = $@"
                SET DATEFORMAT ymd;
                SELECT ud.*
                {where}";

            return _repository.UpdateDeleteCustom(query, "idTimeZonesVisitorsSchedules", "TimeZonesVisitorsSchedules", querySelect);
        }

        /// <summary>
        /// Keys on idDevices instead of idTimeZones and adds a door or floor condition after the
        /// date group. floorsInEc16 defaults to 0, so callers that pass only doors get the door
        /// filter.
        /// </summary>
        public bool DeleteEmployeeScheduleByDevice(Guid employeeId, Guid deviceId, DateTime startDate, DateTime endDate, int doorsInbio, int floorsInEc16 = 0)
        {
            // When both counts are zero or negative this is an empty string, and only the
            // employee, device and date conditions remain.
            var doorsAndFloorsFilter = BuildScheduleAccessFilter(doorsInbio, floorsInEc16);
            var where = $@"
                FROM TimeZonesEmployeesSchedules as ud
                WHERE ud.deletedAt IS NULL 
                AND ud.idEmployees = '{employeeId}' AND ud.idDevices = '{deviceId}'  
                AND ( (ud.startDate >= '{DateTimeHelper.DateTimeToString(startDate)}' AND ud.endDate <= '{DateTimeHelper.DateTimeToString(endDate)}')
                    OR
                    ('{DateTimeHelper.DateTimeToString(startDate)}' BETWEEN ud.startDate AND ud.endDate)
                    OR
                    ('{DateTimeHelper.DateTimeToString(endDate)}' BETWEEN ud.startDate AND ud.endDate)
                ) {doorsAndFloorsFilter};";

            var query = $@"
                SET DATEFORMAT ymd;
                UPDATE ud
                SET ud.deletedAt = '{DateTimeHelper.DateTimeNowToString()}'
                {where}";

            var querySelect = $@"
                SET DATEFORMAT ymd;
                SELECT ud.*
                {where}";

            return _repository.UpdateDeleteCustom(query, "idTimeZonesEmployeesSchedules", "TimeZonesEmployeesSchedules", querySelect);
        }

        /// <summary>
        /// Group counterpart of the device-based employee delete, using the same date and
        /// door/floor rules on TimeZonesGroupsSchedules.
        /// </summary>
        public bool DeleteGroupScheduleByDevice(Guid groupId, Guid deviceId, DateTime startDate, DateTime endDate, int doorsInbio, int floorsInEc16 = 0)
        {
            var doorsAndFloorsFilter = BuildScheduleAccessFilter(doorsInbio, floorsInEc16);
            var where = $@"
                FROM TimeZonesGroupsSchedules as ud
                WHERE ud.deletedAt IS NULL 
                AND ud.idGroups = '{groupId}' AND ud.idDevices = '{deviceId}'  
                AND ( (ud.startDate >= '{DateTimeHelper.DateTimeToString(startDate)}' AND ud.endDate <= '{DateTimeHelper.DateTimeToString(endDate)}')
                    OR
                    ('{DateTimeHelper.DateTimeToString(startDate)}' BETWEEN ud.startDate AND ud.endDate)
                    OR
                    ('{DateTimeHelper.DateTimeToString(endDate)}' BETWEEN ud.startDate AND ud.endDate)
                ) {doorsAndFloorsFilter};";

            var query = $@"
                SET DATEFORMAT ymd;
                UPDATE ud
                SET ud.deletedAt = '{DateTimeHelper.DateTimeNowToString()}'
                {where}";

            var querySelect = $@"
                SET DATEFORMAT ymd;
                SELECT ud.*
                {where}";

            return _repository.UpdateDeleteCustom(query, "idTimeZonesGroupsSchedules", "TimeZonesGroupsSchedules", querySelect);
        }

        /// <summary>
        /// Visitor counterpart of the device-based employee delete, using the same date and
        /// door/floor rules on TimeZonesVisitorsSchedules.
        /// </summary>
        public bool DeleteVisitorScheduleByDevice(Guid visitorId, Guid deviceId, DateTime startDate, DateTime endDate, int doorsInbio, int floorsInEc16 = 0)
        {
            var doorsAndFloorsFilter = BuildScheduleAccessFilter(doorsInbio, floorsInEc16);
            var where = $@"
                FROM TimeZonesVisitorsSchedules as ud
                WHERE ud.deletedAt IS NULL 
                AND ud.idVisitors = '{visitorId}' AND ud.idDevices = '{deviceId}'  
                AND ( (ud.startDate >= '{DateTimeHelper.DateTimeToString(startDate)}' AND ud.endDate <= '{DateTimeHelper.DateTimeToString(endDate)}')
                    OR
                    ('{DateTimeHelper.DateTimeToString(startDate)}' BETWEEN ud.startDate AND ud.endDate)
                    OR
                    ('{DateTimeHelper.DateTimeToString(endDate)}' BETWEEN ud.startDate AND ud.endDate)
                ) {doorsAndFloorsFilter};";

            var query = $@"
                SET DATEFORMAT ymd;
                UPDATE ud
                SET ud.deletedAt = '{DateTimeHelper.DateTimeNowToString()}'
                {where}";

            var querySelect = $@"
                SET DATEFORMAT ymd;
                SELECT ud.*
                {where}";

            return _repository.UpdateDeleteCustom(query, "idTimeZonesVisitorsSchedules", "TimeZonesVisitorsSchedules", querySelect);
        }

        /// <summary>
        /// Soft-deletes every live GroupsAccessSchedules row of the time zone dated on or after
        /// fromDate. No group id is filtered, so the rows of all groups for that zone are affected.
        /// </summary>
        public bool DeleteGroupAccessSchedule(Guid timeZoneId, DateTime fromDate)
        {
            var where = $@"
                FROM GroupsAccessSchedules as ud
                WHERE ud.deletedAt IS NULL 
                AND ud.idTimeZones = '{timeZoneId}' AND ud.date >= '{DateTimeHelper.DateTimeToString(fromDate)}';";

            var query = $@"
                SET DATEFORMAT ymd;
                UPDATE ud
                SET ud.deletedAt = '{DateTimeHelper.DateTimeNowToString()}'
                {where}";

            var querySelect = $@"
                SET DATEFORMAT ymd;
                SELECT ud.*
                {where}";

            return _repository.UpdateDeleteCustom(query, "idGroupsAccessSchedules", "GroupsAccessSchedules", querySelect);
        }

        /// <summary>
        /// Matches the separate day, month and year columns to the parts of date, so the time of
        /// day in date has no effect. Only enabled links are returned, and both the link and the
        /// schedule must be undeleted.
        /// </summary>
        public List<AccessGrantScheduleRowDto> ListEmployeeAccessSchedules(Guid employeeId, DateTime date)
        {
            const string sql = @"
                SET DATEFORMAT ymd;
                SELECT acs.idAccessSchedules AS IdAccessSchedules, acs.name AS Name, acs.start AS Start, acs.stop AS Stop
                FROM EmployeesAccessSchedules eas
                INNER JOIN AccessSchedules acs ON acs.idAccessSchedules = eas.idAccessSchedules
                WHERE eas.deletedAt IS NULL AND acs.deletedAt IS NULL
                  AND eas.idEmployees = @employeeId
                  AND eas.day = @day AND eas.month = @month AND eas.year = @year
                  AND eas.enable = 1";

            return _repository.QueryCustom<AccessGrantScheduleRowDto>(
                sql,
                new { employeeId, day = date.Day, month = date.Month, year = date.Year }).ToList();
        }

        /// <summary>
        /// Returns the visitor's schedules for the calendar day of date. The schedule id, visitor
        /// name and initHour/endHour are aliased onto the same IdAccessSchedules/Name/Start/Stop
        /// shape the employee query uses.
        /// </summary>
        public List<AccessGrantScheduleRowDto> ListVisitorSchedules(int visitorNumber, DateTime date)
        {
            const string sql = @"
                SET DATEFORMAT ymd;
                SELECT vs.idVisitorsSchedules AS IdAccessSchedules, v.name AS Name, vs.initHour AS Start, vs.endHour AS Stop
                FROM VisitorsSchedules vs
                INNER JOIN Visitors v ON v.idVisitors = vs.idVisitors
                WHERE v.deletedAt IS NULL AND vs.deletedAt IS NULL
                  AND vs.visitorNumber = @visitorNumber
                  AND vs.date >= @dayStart AND vs.date < @dayEnd";

            // The window is half-open: it starts at midnight and ends just before the next
            // midnight, so a row dated exactly at the next midnight belongs to the following day.
            var dayStart = date.Date;

            return _repository.QueryCustom<AccessGrantScheduleRowDto>(
                sql,
                new { visitorNumber, dayStart, dayEnd = dayStart.AddDays(1) }).ToList();
        }

        /// <summary>
        /// Returns the latest granted-access movement of the employee with from &lt;= date &lt; to,
        /// or null when there is none (FirstOrDefault on the result list).
        /// </summary>
        public AccessGrantMovementRowDto LastGrantedEmployeeMovement(Guid employeeId, DateTime from, DateTime to)
        {
            const string sql = @"
                SET DATEFORMAT ymd;
                SELECT TOP 1 idMoviments AS Id, movimentType AS MovementType, idMovimentsDirection AS DirectionId, date AS Date,
                    isTimeMoviment AS IsTimeMovement, isAccessMoviment AS IsAccessMovement
                FROM Moviments
                WHERE deletedAt IS NULL AND idEmployee = @employeeId
                  AND date >= @from AND date < @to
                  AND movimentType = @granted
                ORDER BY date DESC";

            // Only rows whose movimentType equals the access-granted identifier count, so
            // movements of any other type are ignored even when they are newer.
            return _repository.QueryCustom<AccessGrantMovementRowDto>(
                sql,
                new { employeeId, from, to, granted = AppIdentifiers.idMovimentsTypeAccessGranted })
                .FirstOrDefault();
        }

        /// <summary>
        /// Visitor counterpart of the employee lookup. It fills ScheduleId from idAccessSchedules,
        /// and IsTimeMovement and IsAccessMovement are not selected.
        /// </summary>
        public AccessGrantMovementRowDto LastGrantedVisitorMovement(Guid visitorId, DateTime from, DateTime to)
        {
            const string sql = @"
                SET DATEFORMAT ymd;
                SELECT TOP 1 idMovimentsVisitos AS Id, movimentType AS MovementType, idMovimentsDirection AS DirectionId, date AS Date,
                    idAccessSchedules AS ScheduleId
                FROM MovimentsVisitors
                WHERE deletedAt IS NULL AND idVisitors = @visitorId
                  AND date >= @from AND date < @to
                  AND movimentType = @granted
                ORDER BY date DESC";

            return _repository.QueryCustom<AccessGrantMovementRowDto>(
                sql,
                new { visitorId, from, to, granted = AppIdentifiers.idMovimentsTypeAccessGranted })
                .FirstOrDefault();
        }

        /// <summary>
        /// Returns all granted movements of the visitor in the half-open window. There is no ORDER
        /// BY, so the database does not guarantee any order.
        /// </summary>
        public List<AccessGrantMovementRowDto> ListGrantedVisitorMovements(Guid visitorId, DateTime from, DateTime to)
        {
            const string sql = @"
                SET DATEFORMAT ymd;
                SELECT idMovimentsVisitos AS Id, movimentType AS MovementType, idMovimentsDirection AS DirectionId, date AS Date,
                    idAccessSchedules AS ScheduleId
                FROM MovimentsVisitors
                WHERE deletedAt IS NULL AND idVisitors = @visitorId
                  AND date >= @from AND date < @to
                  AND movimentType = @granted";

            return _repository.QueryCustom<AccessGrantMovementRowDto>(
                sql,
                new { visitorId, from, to, granted = AppIdentifiers.idMovimentsTypeAccessGranted })
                .ToList();
        }

        /// <summary>
        /// Gives the direction of the visitor's latest movement of any type on the calendar day of
        /// day. It returns null when there is no movement or when the stored direction is
        /// Guid.Empty.
        /// </summary>
        public Guid? LastVisitorDirection(Guid visitorId, DateTime day)
        {
            const string sql = @"
                SET DATEFORMAT ymd;
                SELECT TOP 1 idMovimentsDirection AS DirectionId
                FROM MovimentsVisitors
                WHERE deletedAt IS NULL AND idVisitors = @visitorId
                  AND date >= @dayStart AND date < @dayEnd
                ORDER BY date DESC";

            var dayStart = day.Date;
            var last = _repository.QueryCustom<AccessGrantMovementRowDto>(
                    sql,
                    new { visitorId, dayStart, dayEnd = dayStart.AddDays(1) })
                .FirstOrDefault();

            // Guid.Empty is treated the same as having no movement, so callers only ever see a
            // real direction id or null.
            return last != null && last.DirectionId != Guid.Empty ? last.DirectionId : (Guid?)null;
        }

        /// <summary>
        /// Produces the text appended after the date group of the device-based deletes. When both
        /// counts are positive, only the floor filter is used: doors 4 with floors 0 gives the door
        /// clause, and doors 4 with floors 2 gives only the floor filter.
        /// </summary>
        private static string BuildScheduleAccessFilter(int doorsInbio, int floorsInEc16)
        {
            // EC16 floors take precedence over INBIO doors.
            if (floorsInEc16 > 0)
            {
                // This helper's result is inserted verbatim into the WHERE clause, right after the
                // closing parenthesis of the date group.
                return Ec16FloorsHelper.GetEc16FloorsSqlFilter("floorsInEc16", floorsInEc16);
            }

            if (doorsInbio > 0)
            {
                // Limits the doorsInBio column to the list that InbioDoorsHelper builds from the
                // doorsInbio value.
                return $"AND doorsInBio in ({InbioDoorsHelper.GetDoorsInbioToQuery(doorsInbio)})";
            }

            return string.Empty;
        }
    }
}
