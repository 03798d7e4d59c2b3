/*
 * Reads and writes the access-control records that the access-grant logic needs, through two
 * injected services. A generic CRUD service handles lookups by id, column or filter, and an access
 * repository takes the movement and schedule queries that are passed on to it. Most lookups turn a
 * null result into an empty list, so callers get false, null or an empty list rather than a null
 * reference. Schedule methods build a person's windows for a date from group calendar rows, from
 * per-device time-zone assignments mapped through the weekday, or from the repository. An
 * assignment whose weekday has no schedule yields UnmatchedWindow. Visitor helpers resolve cards,
 * balances that can come from a master visitor, and sport classes and limits reached through the
 * device's access zones, while the write methods add movement, log and class-entry rows as given.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using track.application.Dtos.Helpers;
using track.application.Interfaces;
using track.application.Logic;
using track.application.Models;
using track.application.Services.Access;
using track.domain.Entities;
using track.infrastructure.logging;

namespace track.infrastructure.data.Repositories
{
    /// <summary>
    /// Holds no state beyond the two services and caches nothing, so every call queries the store
    /// again and sees current rows.
    /// </summary>
    public sealed class AccessGrantStore : IAccessGrantStore
    {
        private readonly ICrudService _crud;
        private readonly IAccessRepository _access;

        public AccessGrantStore(ICrudService crud, IAccessRepository access)
        {
            _crud = crud;
            _access = access;
        }

        /// <summary>
        /// Passes every parameter row to Parameters.LoadParameters and then reads ParametersDto. A
        /// null table becomes an empty list, and any exception is logged and answered with a
        /// default ParameterSettings, so callers never get null or an exception from here.
        /// </summary>
        public ParameterSettings LoadSettings()
        {
            try
            {
                List<ParameterDto> rows = _crud.GetAll<ParameterDto>()?.ToList()
                    ?? new List<ParameterDto>();
                Parameters parameters = new Parameters(null);
                parameters.LoadParameters(parameters, rows);
                return parameters.ParametersDto ?? new ParameterSettings();
            }
            catch (Exception ex)
            {
                AppLog.Log.Error("AccessGrantStore.LoadSettings failed.", ex);
                return new ParameterSettings();
            }
        }

        /// <summary>
        /// Guid.Empty returns null without a store call. Any other id is looked up directly, which
        /// gives whatever the CRUD service returns for a missing row.
        /// </summary>
        public DeviceDto FindDevice(Guid deviceId)
        {
            return deviceId == Guid.Empty ? null : _crud.Get<DeviceDto>(deviceId);
        }

        /// <summary>
        /// Returns the door configuration rows whose IdDevices column equals the device, or an
        /// empty list when the service returns null.
        /// </summary>
        public IReadOnlyList<DeviceInbioConfigurationDto> ListInbioDoors(Guid deviceId)
        {
            return _crud.GetByColumn<DeviceInbioConfigurationDto>(deviceId, "IdDevices")
                ?? new List<DeviceInbioConfigurationDto>();
        }

        /// <summary>
        /// Two-step lookup. The Number column is tried first, and only when that finds nothing is
        /// the same number matched as text against DeviceNumber, for example 1234 becomes "1234".
        /// The first row of whichever query hits is returned, and null comes back when both are
        /// empty.
        /// </summary>
        public EmployeeDto FindEmployee(int number)
        {
            var byNumber = _crud.GetByColumn<EmployeeDto>(number, "Number");
            if (byNumber != null && byNumber.Count > 0)
                return byNumber[0];

            // The invariant culture keeps the text form of the number the same whatever the
            // culture of the machine running this.
            var text = number.ToString(CultureInfo.InvariantCulture);
            var byDevice = _crud.GetByColumn<EmployeeDto>(text, "DeviceNumber");
            return byDevice != null && byDevice.Count > 0 ? byDevice[0] : null;
        }

        /// <summary>
        /// Unlike FindEmployee, visitors are matched on the Number column only, with no text
        /// fallback.
        /// </summary>
        public VisitorDto FindVisitor(int number)
        {
            var visitors = _crud.GetByColumn<VisitorDto>(number, "Number");
            return visitors != null && visitors.Count > 0 ? visitors[0] : null;
        }

        /// <summary>
        /// True when at least one row matches both columns. Each assignment table has its own
        /// column spelling (Id_Employees/Id_Device here, IdEmployees/IdDoor, IdVisitors/IdDevices
        /// below), so the keys must follow each table exactly.
        /// </summary>
        public bool EmployeeAssignedToDevice(Guid employeeId, Guid deviceId)
        {
            var assignments = _crud.GetByColumns<UserInDeviceDto>(new Dictionary<string, object>
            {
                {"Id_Employees", employeeId},
                {"Id_Device", deviceId}
            }) ?? new List<UserInDeviceDto>();
            return assignments.Count > 0;
        }

        /// <summary>
        /// Same pattern as the device check, against the employee-door table. Both the employee and
        /// the door column must match.
        /// </summary>
        public bool EmployeeAssignedToDoor(Guid employeeId, Guid doorId)
        {
            var assignments = _crud.GetByColumns<EmployeeDoorDto>(new Dictionary<string, object>
            {
                {"IdEmployees", employeeId},
                {"IdDoor", doorId}
            }) ?? new List<EmployeeDoorDto>();
            return assignments.Count > 0;
        }

        /// <summary>
        /// Visitor counterpart of the device check, matched on IdVisitors and IdDevices.
        /// </summary>
        public bool VisitorAssignedToDevice(Guid visitorId, Guid deviceId)
        {
            var assignments = _crud.GetByColumns<VisitorInDeviceDto>(new Dictionary<string, object>
            {
                {"IdVisitors", visitorId},
                {"IdDevices", deviceId}
            }) ?? new List<VisitorInDeviceDto>();
            return assignments.Count > 0;
        }

        /// <summary>
        /// Visitor counterpart of the door check, matched on IdVisitors and IdDoor.
        /// </summary>
        public bool VisitorAssignedToDoor(Guid visitorId, Guid doorId)
        {
            var assignments = _crud.GetByColumns<VisitorDoorDto>(new Dictionary<string, object>
            {
                {"IdVisitors", visitorId},
                {"IdDoor", doorId}
            }) ?? new List<VisitorDoorDto>();
            return assignments.Count > 0;
        }

        /// <summary>
        /// Returns the first matching holiday's name, an empty string when that row's name is null,
        /// and null when nothing matches. Callers can therefore tell an unnamed holiday from no
        /// holiday. A row with Day 1, Month 5 and Year 0 matches that day in every year.
        /// </summary>
        public string HolidayName(DateTime date)
        {
            // Match day+month, and year only when set.
            foreach (var row in _crud.GetAll<HolidayDto>() ?? Enumerable.Empty<HolidayDto>())
            {
                if (row.Day != date.Day || row.Month != date.Month)
                    continue;
                if (row.Year != 0 && row.Year != date.Year)
                    continue;
                return row.Name ?? string.Empty;
            }

            return null;
        }

        /// <summary>
        /// Only approved rows count, and both ends are inclusive by calendar day. A vacation whose
        /// EndDate is the 5th at 00:00 still covers a check on the 5th at 23:00.
        /// </summary>
        public bool EmployeeOnVacation(Guid employeeId, DateTime day)
        {
            var vacations = _crud.GetByColumn<VacationDto>(employeeId, "IdEmployees")
                ?? new List<VacationDto>();

            return vacations.Any(row =>
                row.Approved
                && row.StartDate.Date <= day.Date
                && row.EndDate.Date >= day.Date);
        }

        /// <summary>
        /// Same rule as EmployeeOnVacation, applied to absence rows: approved only, with both ends
        /// inclusive by calendar day.
        /// </summary>
        public bool EmployeeOnAbsence(Guid employeeId, DateTime day)
        {
            var absences = _crud.GetByColumn<AbsenceDto>(employeeId, "IdEmployees")
                ?? new List<AbsenceDto>();

            return absences.Any(row =>
                row.Approved
                && row.StartDate.Date <= day.Date
                && row.EndDate.Date >= day.Date);
        }

        /// <summary>
        /// The filters select this employee's movements with Date between from and to. With
        /// timeOnly false any such row gives true; with timeOnly true only rows flagged
        /// IsTimeMoviment count.
        /// </summary>
        public bool HasEmployeeMovementInInterval(Guid employeeId, DateTime from, DateTime to, bool timeOnly)
        {
            var rows = _crud.GetByFilters<MovementDto>(new[]
            {
                CrudFilter.Equal("IdEmployee", employeeId),
                CrudFilter.Between("Date", from, to)
            }) ?? new List<MovementDto>();

            if (!timeOnly)
                return rows.Count > 0;

            return rows.Any(row => row.IsTimeMoviment);
        }

        /// <summary>
        /// The filters bound Date from the start of before's day up to before, so only earlier
        /// movements on that same day are candidates. For before at 14:30 the window is 00:00 to
        /// 14:30 of that day. The newest row is mapped to a movement row DTO, and null comes back
        /// when there is none.
        /// </summary>
        public AccessGrantMovementRowDto LastEmployeeMovement(Guid employeeId, DateTime before)
        {
            var rows = _crud.GetByFilters<MovementDto>(new[]
            {
                CrudFilter.Equal("IdEmployee", employeeId),
                CrudFilter.GreaterThanOrEqual("Date", before.Date),
                CrudFilter.LessThan("Date", before)
            }) ?? new List<MovementDto>();

            // Sorting happens in memory. OrderByDescending is stable, so rows with equal dates
            // keep the order the store returned them in.
            MovementDto latest = rows
                .OrderByDescending(row => row.Date)
                .FirstOrDefault();

            if (latest == null)
                return null;

            return new AccessGrantMovementRowDto
            {
                Id = latest.IdMoviments,
                MovementType = latest.MovimentType,
                DirectionId = latest.IdMovimentsDirection,
                Date = latest.Date,
                IsTimeMovement = latest.IsTimeMoviment,
                IsAccessMovement = latest.IsAccessMoviment
            };
        }

        /// <summary>
        /// Passed straight to the access repository, with no null handling here.
        /// </summary>
        public AccessGrantMovementRowDto LastGrantedEmployeeMovement(Guid employeeId, DateTime from, DateTime to)
        {
            return _access.LastGrantedEmployeeMovement(employeeId, from, to);
        }

        /// <summary>
        /// Delegates to the access repository and turns a null list into an empty one.
        /// </summary>
        public IReadOnlyList<AccessGrantScheduleRowDto> EmployeeDailySchedules(Guid employeeId, DateTime date)
        {
            return _access.ListEmployeeAccessSchedules(employeeId, date)
                ?? new List<AccessGrantScheduleRowDto>();
        }

        /// <summary>
        /// For each group the employee belongs to, keeps the enabled group calendar rows whose Day,
        /// Month and Year all equal the date, so there is no year-0 wildcard as in HolidayName.
        /// Each kept row is turned into a window through its AccessScheduleDto, and schedules that
        /// no longer exist are skipped. Duplicates are kept, so two groups pointing at one schedule
        /// give two rows.
        /// </summary>
        public IReadOnlyList<AccessGrantScheduleRowDto> EmployeeGroupDailySchedules(Guid employeeId, DateTime date)
        {
            List<GroupEmployeeDto> memberships = _crud.GetByColumn<GroupEmployeeDto>(employeeId, "IdEmployees")
                ?? new List<GroupEmployeeDto>();
            List<AccessGrantScheduleRowDto> rows = new List<AccessGrantScheduleRowDto>();

            foreach (GroupEmployeeDto membership in memberships)
            {
                List<GroupAccessScheduleDto> windows = _crud.GetByColumn<GroupAccessScheduleDto>(
                    membership.IdGroups, "IdGroups") ?? new List<GroupAccessScheduleDto>();

                foreach (GroupAccessScheduleDto window in windows.Where(item =>
                    item.Enable
                    && item.Day == date.Day
                    && item.Month == date.Month
                    && item.Year == date.Year))
                {
                    AccessScheduleDto schedule = _crud.Get<AccessScheduleDto>(window.IdAccessSchedules);
                    if (schedule != null)
                        rows.Add(ToWindow(schedule));
                }
            }

            return rows;
        }

        /// <summary>
        /// With useGroups set, the first membership that has a covering group assignment for this
        /// device decides the result, and the employee's own assignment is never consulted. Without
        /// it, or when no group matches, the first individual assignment covering the date is used.
        /// </summary>
        public AccessGrantScheduleRowDto FirstEmployeeTimeZoneSchedule(Guid employeeId, Guid deviceId, DateTime date, bool useGroups)
        {
            if (useGroups)
            {
                List<GroupEmployeeDto> memberships = _crud.GetByColumn<GroupEmployeeDto>(employeeId, "IdEmployees")
                    ?? new List<GroupEmployeeDto>();
                foreach (GroupEmployeeDto membership in memberships)
                {
                    TimeZoneGroupScheduleDto assignment = FirstGroupAssignment(membership.IdGroups, deviceId, date);
                    if (assignment != null)
                        return ToTimeZoneWindow(assignment.IdTimeZones, date) ?? UnmatchedWindow();
                }
            }

            // Here a null from ToTimeZoneWindow is returned as is, so null stands both for no
            // individual assignment and for an assignment whose weekday resolves to nothing.
            TimeZoneEmployeeScheduleDto individual = (_crud.GetByColumns<TimeZoneEmployeeScheduleDto>(new Dictionary<string, object>
            {
                {"IdEmployees", employeeId},
                {"IdDevices", deviceId}
            }) ?? new List<TimeZoneEmployeeScheduleDto>()).FirstOrDefault(row => Covers(row.StartDate, row.EndDate, date));

            return individual == null ? null : ToTimeZoneWindow(individual.IdTimeZones, date);
        }

        /// <summary>
        /// When the card number is blank or matches no requisition, falls back to the requisition
        /// linked from the visitor record. Null comes back when the visitor is missing or that link
        /// is null or empty.
        /// </summary>
        public VisitorCardRequisitionDto FindVisitorCard(Guid visitorId, string cardNumber)
        {
            // Prefer the requisition tied to this visitor; fall back to any card with the same number.
            if (!string.IsNullOrWhiteSpace(cardNumber))
            {
                var byNumber = _crud.GetByColumn<VisitorCardRequisitionDto>(cardNumber, "CardNumber");
                // byNumber may be null, and the null-conditional calls then leave mine null so the
                // visitor fallback runs.
                var mine = byNumber?.FirstOrDefault(row => row.IdVisitor == visitorId);
                if (mine == null)
                    mine = byNumber?.FirstOrDefault();
                if (mine != null)
                    return mine;
            }

            VisitorDto visitor = _crud.Get<VisitorDto>(visitorId);
            if (visitor == null || visitor.IdVisitorCardRequisition == null
                || visitor.IdVisitorCardRequisition == Guid.Empty)
                return null;

            return _crud.Get<VisitorCardRequisitionDto>((Guid)visitor.IdVisitorCardRequisition);
        }

        /// <summary>
        /// Null is ignored. Otherwise the caller's object is stamped with local time in UpdatedAt
        /// and then saved.
        /// </summary>
        public void UpdateVisitorCard(VisitorCardRequisitionDto card)
        {
            if (card == null)
                return;
            card.UpdatedAt = DateTime.Now;
            _crud.Update(card);
        }

        /// <summary>
        /// Only a visitor whose Master equals 2 looks further. The chain is: association row keyed
        /// by the visitor's Number, then master visitor by Number, then the master's card
        /// requisition, then its Balance text. Any missing link or unparsable balance returns
        /// ownBalance, and a master Balance of "12,5" returns 12.5.
        /// </summary>
        public double MasterBalance(VisitorDto visitor, double ownBalance)
        {
            if (visitor == null || visitor.Master != 2)
                return ownBalance;

            List<VisitorAssociationDto> links = _crud.GetByColumn<VisitorAssociationDto>(
                visitor.Number, "IdAssociationVisitor");
            VisitorAssociationDto link = links == null ? null : links.FirstOrDefault();
            if (link == null)
                return ownBalance;

            List<VisitorDto> master = _crud.GetByColumn<VisitorDto>(
                link.IdVisitorMaster, "Number");
            VisitorDto masterVisitor = master == null ? null : master.FirstOrDefault();
            if (masterVisitor == null || masterVisitor.IdVisitorCardRequisition == null
                || masterVisitor.IdVisitorCardRequisition == Guid.Empty)
                return ownBalance;

            VisitorCardRequisitionDto masterCard = _crud.Get<VisitorCardRequisitionDto>(
                (Guid)masterVisitor.IdVisitorCardRequisition);
            double balance;
            return masterCard != null && TryBalance(masterCard.Balance, out balance)
                ? balance
                : ownBalance;
        }

        /// <summary>
        /// Returns 0.0 when there is no card, the profile id is empty, the profile is missing or
        /// its UnitPrice text does not parse.
        /// </summary>
        public double CardUnitPrice(VisitorCardRequisitionDto card)
        {
            if (card == null || card.IdCardProfile == Guid.Empty)
                return 0.0;
            CardProfileDto profile = _crud.Get<CardProfileDto>(card.IdCardProfile);
            double price;
            return profile != null && TryBalance(profile.UnitPrice, out price) ? price : 0.0;
        }

        /// <summary>
        /// Fetches the whole list from the repository and reports whether it has any rows.
        /// </summary>
        public bool HasGrantedVisitorMovement(Guid visitorId, DateTime from, DateTime to)
        {
            return (_access.ListGrantedVisitorMovements(visitorId, from, to)
                ?? new List<AccessGrantMovementRowDto>()).Count > 0;
        }

        public AccessGrantMovementRowDto LastGrantedVisitorMovement(Guid visitorId, DateTime from, DateTime to)
        {
            return _access.LastGrantedVisitorMovement(visitorId, from, to);
        }

        /// <summary>
        /// Same query as HasGrantedVisitorMovement, returning the row count, which is 0 when the
        /// repository returns null.
        /// </summary>
        public int CountGrantedVisitorMovements(Guid visitorId, DateTime from, DateTime to)
        {
            return (_access.ListGrantedVisitorMovements(visitorId, from, to)
                ?? new List<AccessGrantMovementRowDto>()).Count;
        }

        /// <summary>
        /// Keyed by visitor number, while the group and time-zone methods below take the visitor
        /// id.
        /// </summary>
        public IReadOnlyList<AccessGrantScheduleRowDto> VisitorDailySchedules(int visitorNumber, DateTime date)
        {
            return _access.ListVisitorSchedules(visitorNumber, date)
                ?? new List<AccessGrantScheduleRowDto>();
        }

        /// <summary>
        /// Mirrors EmployeeGroupDailySchedules. Disabled rows are ignored, day, month and year must
        /// all match, missing schedules are skipped and duplicates are kept.
        /// </summary>
        public IReadOnlyList<AccessGrantScheduleRowDto> VisitorGroupDailySchedules(Guid visitorId, DateTime date)
        {
            // Visitors use the same group calendar as employees via GroupVisitorDto.
            List<GroupVisitorDto> memberships = _crud.GetByColumn<GroupVisitorDto>(visitorId, "IdVisitors")
                ?? new List<GroupVisitorDto>();
            List<AccessGrantScheduleRowDto> rows = new List<AccessGrantScheduleRowDto>();

            foreach (GroupVisitorDto membership in memberships)
            {
                List<GroupAccessScheduleDto> windows = _crud.GetByColumn<GroupAccessScheduleDto>(
                    membership.IdGroups, "IdGroups") ?? new List<GroupAccessScheduleDto>();

                foreach (GroupAccessScheduleDto window in windows.Where(item =>
                    item.Enable
                    && item.Day == date.Day
                    && item.Month == date.Month
                    && item.Year == date.Year))
                {
                    AccessScheduleDto schedule = _crud.Get<AccessScheduleDto>(window.IdAccessSchedules);
                    if (schedule != null)
                        rows.Add(ToWindow(schedule));
                }
            }

            return rows;
        }

        /// <summary>
        /// Returns at most one window. An empty list means no assignment covers the date, while a
        /// single UnmatchedWindow means an assignment exists but its weekday has no schedule.
        /// </summary>
        public IReadOnlyList<AccessGrantScheduleRowDto> VisitorOwnTimeZoneSchedules(Guid visitorId, Guid deviceId, DateTime date)
        {
            TimeZoneVisitorScheduleDto visitorTz = (_crud.GetByColumns<TimeZoneVisitorScheduleDto>(new Dictionary<string, object>
            {
                {"IdVisitors", visitorId},
                {"IdDevices", deviceId}
            }) ?? new List<TimeZoneVisitorScheduleDto>()).FirstOrDefault(row => Covers(row.StartDate, row.EndDate, date));

            if (visitorTz == null)
                return new List<AccessGrantScheduleRowDto>();

            AccessGrantScheduleRowDto window = ToTimeZoneWindow(visitorTz.IdTimeZones, date);
            return new List<AccessGrantScheduleRowDto>
            {
                window ?? UnmatchedWindow()
            };
        }

        /// <summary>
        /// Groups are tried in membership order, and the first one with a covering assignment
        /// decides. Later groups are not checked even when that window turns out unmatched.
        /// </summary>
        public IReadOnlyList<AccessGrantScheduleRowDto> VisitorGroupTimeZoneSchedules(Guid visitorId, Guid deviceId, DateTime date)
        {
            List<GroupVisitorDto> memberships = _crud.GetByColumn<GroupVisitorDto>(visitorId, "IdVisitors")
                ?? new List<GroupVisitorDto>();

            foreach (GroupVisitorDto membership in memberships)
            {
                TimeZoneGroupScheduleDto assignment = FirstGroupAssignment(membership.IdGroups, deviceId, date);
                if (assignment == null)
                    continue;

                AccessGrantScheduleRowDto window = ToTimeZoneWindow(assignment.IdTimeZones, date);
                return new List<AccessGrantScheduleRowDto>
                {
                    window ?? UnmatchedWindow()
                };
            }

            return new List<AccessGrantScheduleRowDto>();
        }

        /// <summary>
        /// True when at least one access-zone link row names this device.
        /// </summary>
        public bool DeviceInAccessZone(Guid deviceId)
        {
            return (_crud.GetByColumn<AccessZoneDeviceDto>(deviceId, "IdDevices")
                ?? new List<AccessZoneDeviceDto>()).Count > 0;
        }

        /// <summary>
        /// Gathers classes from three sources: direct class assignments covering moment's date,
        /// team assignments resolved through their weekday table, and the visitor's zone grants for
        /// zones this device belongs to. Results keep the order in which the sources add them, with
        /// duplicates removed by AddClass.
        /// </summary>
        public IReadOnlyList<SportClassDto> VisitorSportClasses(Guid visitorId, Guid deviceId, DateTime moment)
        {
            List<SportClassDto> result = new List<SportClassDto>();
            HashSet<Guid> seen = new HashSet<Guid>();

            foreach (VisitorSportClassDto assignment in (_crud.GetByColumn<VisitorSportClassDto>(
                visitorId, "IdVisitors") ?? new List<VisitorSportClassDto>()).Where(item => Covers(item.Start, item.Stop, moment)))
                AddClass(assignment.IdSportClasses);

            // Team classes bind to a weekday, not a calendar date.
            foreach (VisitorSportTeamClassDto team in (_crud.GetByColumn<VisitorSportTeamClassDto>(
                visitorId, "IdVisitors") ?? new List<VisitorSportTeamClassDto>()).Where(item => Covers(item.Start, item.Stop, moment)))
            {
                // A team can have several day rows, and each one adds the class it names for
                // moment's weekday.
                foreach (SportTeamClassSportClassDto day in _crud.GetByColumn<SportTeamClassSportClassDto>(
                    team.IdSportTeamClasses, "IdSportTeamClasses") ?? new List<SportTeamClassSportClassDto>())
                    AddClass(ClassForDay(day, moment.DayOfWeek));
            }

            // The device's zone ids are read once for the zone-grant filter, although AddClass
            // runs its own device query for each new class.
            List<Guid> zoneIds = (_crud.GetByColumn<AccessZoneDeviceDto>(deviceId, "IdDevices")
                ?? new List<AccessZoneDeviceDto>()).Select(row => row.IdAccessZones).ToList();
            foreach (VisitorSportAccessZoneDto zone in (_crud.GetByColumn<VisitorSportAccessZoneDto>(
                visitorId, "IdVisitors") ?? new List<VisitorSportAccessZoneDto>()).Where(
                    item => Covers(item.StartDate, item.EndDate, moment) && zoneIds.Contains(item.IdAccessZones)))
            {
                // A grant with Type 1 treats IdType as a team and expands it by weekday. Any other
                // type treats IdType as a single class id.
                if (zone.Type == 1)
                {
                    foreach (SportTeamClassSportClassDto day in _crud.GetByColumn<SportTeamClassSportClassDto>(
                        zone.IdType, "IdSportTeamClasses") ?? new List<SportTeamClassSportClassDto>())
                        AddClass(ClassForDay(day, moment.DayOfWeek));
                }
                else
                {
                    AddClass(zone.IdType);
                }
            }

            return result;

            // Marks the id as seen before loading it. A missing or out-of-zone class is therefore
            // not retried from a later source, which would give the same outcome anyway because
            // the check depends only on the class and the device.
            void AddClass(Guid classId)
            {
                if (classId == Guid.Empty || !seen.Add(classId))
                    return;

                SportClassDto sportClass = _crud.Get<SportClassDto>(classId);
                if (sportClass == null)
                    return;

                // A class with a null or empty zone always passes. A class tied to a zone is kept
                // only when one of the device's zone links names that zone.
                if (sportClass.IdAccessZones != null && sportClass.IdAccessZones.Value != Guid.Empty
                    && !(_crud.GetByColumn<AccessZoneDeviceDto>(deviceId, "IdDevices")
                        ?? new List<AccessZoneDeviceDto>()).Any(zone => zone.IdAccessZones == sportClass.IdAccessZones.Value))
                    return;

                result.Add(sportClass);
            }
        }

        /// <summary>
        /// The visitor's sport profile wins when it sets daily or weekly entries above zero. The
        /// profile used is the first one covering moment, or else the first one regardless of
        /// dates. MonthEntries then stays at its default, and StartDate and EndDate are copied as
        /// stored.
        /// </summary>
        public AccessSportLimits SportLimits(Guid visitorId, Guid deviceId, DateTime moment)
        {
            AccessSportLimits limits = new AccessSportLimits();
            List<VisitorSportDto> profiles = _crud.GetByColumn<VisitorSportDto>(
                visitorId, "IdVisitors") ?? new List<VisitorSportDto>();
            VisitorSportDto profile = profiles.FirstOrDefault(
                    row => Covers(row.StartDate, row.EndDate, moment))
                ?? profiles.FirstOrDefault();
            // A profile with DaillyEntries 0 and WeekEntries 0 counts as no limit and falls
            // through to the zone grants.
            if (profile != null && (profile.DaillyEntries > 0 || profile.WeekEntries > 0))
            {
                limits.DailyEntries = profile.DaillyEntries;
                limits.WeekEntries = profile.WeekEntries;
                limits.StartDate = profile.StartDate;
                limits.EndDate = profile.EndDate;
                return limits;
            }

            List<Guid> zoneIds = (_crud.GetByColumn<AccessZoneDeviceDto>(deviceId, "IdDevices")
                ?? new List<AccessZoneDeviceDto>()).Select(row => row.IdAccessZones).ToList();

            // Takes the first zone grant that is both in one of the device's zones and covers
            // moment's date. With none, the default AccessSportLimits is returned unchanged.
            VisitorSportAccessZoneDto zone = (_crud.GetByColumn<VisitorSportAccessZoneDto>(
                visitorId, "IdVisitors") ?? new List<VisitorSportAccessZoneDto>())
                .FirstOrDefault(row => zoneIds.Contains(row.IdAccessZones)
                    && Covers(row.StartDate, row.EndDate, moment));
            if (zone != null)
            {
                limits.DailyEntries = zone.DailyEntries;
                limits.WeekEntries = zone.WeekEntries;
                limits.MonthEntries = zone.MonthEntries;
                limits.StartDate = zone.StartDate;
                limits.EndDate = zone.EndDate;
            }

            return limits;
        }

        /// <summary>
        /// Each call adds a new row with a fresh id and a local CreatedAt, with no check for an
        /// existing entry at the same moment.
        /// </summary>
        public void AddSportClassEntry(Guid visitorId, Guid classId, DateTime moment)
        {
            _crud.Add(new SportClassEntryDto
            {
                IdSportClassesEntries = Guid.NewGuid(),
                IdSportClasses = classId,
                IdVisitors = visitorId,
                DateClass = moment,
                CreatedAt = DateTime.Now
            });
        }

        /// <summary>
        /// This and the three writers below pass the row to the CRUD service unchanged, so any id
        /// or timestamp comes from the caller.
        /// </summary>
        public void AddEmployeeMovement(MovementDto movement)
        {
            _crud.Add(movement);
        }

        public void AddEmployeeLog(MovimentLogDto log)
        {
            _crud.Add(log);
        }

        public void AddVisitorMovement(MovimentVisitorDto movement)
        {
            _crud.Add(movement);
        }

        public void AddVisitorLog(MovimentVisitorLogDto log)
        {
            _crud.Add(log);
        }

        /// <summary>
        /// Tries employees first. An active RFID card with the number is preferred over any other
        /// card with it, and it leads to an employee through the card link. If that chain breaks
        /// anywhere, visitor card requisitions with the same number are tried. Employees always get
        /// NumberOfOpens 1, and Kind is set to the literal labels shown.
        /// </summary>
        public AccessCardPerson FindCard(string cardNumber)
        {
            if (string.IsNullOrWhiteSpace(cardNumber))
                return null;

            var cards = _crud.GetByColumn<RfidCardDto>(cardNumber, "Number") ?? new List<RfidCardDto>();
            var card = cards.FirstOrDefault(row => row.Active) ?? cards.FirstOrDefault();
            if (card != null)
            {
                var link = _crud.GetByColumn<EmployeeRfidCardDto>(card.IdRfidCards, "IdRfidCards")?.FirstOrDefault();
                if (link != null)
                {
                    var employee = _crud.Get<EmployeeDto>(link.IdEmployees);
                    if (employee != null)
                    {
                        return new AccessCardPerson
                        {
                            Kind = "Funcionário",
                            Number = employee.Number,
                            Id = employee.IdEmployees,
                            NumberOfOpens = 1
                        };
                    }
                }
            }

            // Takes the first requisition with the number, regardless of which visitor it belongs
            // to.
            var requisitions = _crud.GetByColumn<VisitorCardRequisitionDto>(cardNumber, "CardNumber");
            var requisition = requisitions?.FirstOrDefault();
            if (requisition == null)
                return null;

            VisitorDto visitor = _crud.Get<VisitorDto>(requisition.IdVisitor);
            if (visitor == null)
                return null;

            int opens = 1;
            // ReadOpens uses TryParse and cannot throw, so this guard covers reading
            // ObservationsDecrypt. On failure a warning is logged and opens stays 1.
            try
            {
                opens = ReadOpens(visitor.ObservationsDecrypt);
            }
            catch (Exception ex)
            {
                AppLog.Log.Warn("AccessGrantStore.FindCard could not read visitor opens. " + ex.Message);
            }

            return new AccessCardPerson
            {
                Kind = "Visitante",
                Number = visitor.Number,
                Id = visitor.IdVisitors,
                NumberOfOpens = opens
            };
        }

        /// <summary>
        /// Passed straight to the access repository.
        /// </summary>
        public Guid? LastVisitorDirection(Guid visitorId, DateTime day)
        {
            return _access.LastVisitorDirection(visitorId, day);
        }

        /// <summary>
        /// Returns the first group-and-device assignment whose date range covers the date, or null
        /// when none does.
        /// </summary>
        private TimeZoneGroupScheduleDto FirstGroupAssignment(Guid groupId, Guid deviceId, DateTime date)
        {
            return (_crud.GetByColumns<TimeZoneGroupScheduleDto>(new Dictionary<string, object>
            {
                {"IdGroups", groupId},
                {"IdDevices", deviceId}
            }) ?? new List<TimeZoneGroupScheduleDto>()).FirstOrDefault(
                    row => Covers(row.StartDate, row.EndDate, date));
        }

        /// <summary>
        /// Resolves a time zone to one window: the zone's first schedule row, then the access
        /// schedule id for the weekday, then that schedule. For a Wednesday, row.Wed is used. A
        /// missing link at any step returns null, and a non-blank time-zone name replaces the
        /// schedule name.
        /// </summary>
        private AccessGrantScheduleRowDto ToTimeZoneWindow(Guid timeZoneId, DateTime date)
        {
            TimeZoneScheduleDto tzSchedule = (_crud.GetByColumn<TimeZoneScheduleDto>(
                timeZoneId, "IdTimeZones") ?? new List<TimeZoneScheduleDto>()).FirstOrDefault();
            if (tzSchedule == null)
                return null;

            Guid? dayId = DayId(tzSchedule, date.DayOfWeek);
            if (dayId == null || dayId == Guid.Empty)
                return null;

            AccessScheduleDto schedule = _crud.Get<AccessScheduleDto>((Guid)dayId);
            if (schedule == null)
                return null;

            TimeZoneDto timeZone = _crud.Get<TimeZoneDto>(timeZoneId);
            AccessGrantScheduleRowDto window = ToWindow(schedule);
            if (timeZone != null && !string.IsNullOrWhiteSpace(timeZone.Name))
                window.Name = timeZone.Name;
            return window;
        }

        /// <summary>
        /// Copies the schedule's id, times and name, with a null name turned into an empty string.
        /// </summary>
        private static AccessGrantScheduleRowDto ToWindow(AccessScheduleDto schedule)
        {
            return new AccessGrantScheduleRowDto
            {
                IdAccessSchedules = schedule.IdAccessSchedules,
                Name = schedule.Name ?? string.Empty,
                Start = schedule.Start,
                Stop = schedule.Stop
            };
        }

        /// <summary>
        /// A window whose start lies after its stop, so no moment of the day
        /// falls inside it.
        /// </summary>
        private static AccessGrantScheduleRowDto UnmatchedWindow()
        {
            return new AccessGrantScheduleRowDto
            {
                Start = new DateTime(2000, 1, 1, 23, 59, 59),
                Stop = new DateTime(2000, 1, 1, 0, 0, 0)
            };
        }

        /// <summary>
        /// Both ends are inclusive by calendar day. A range starting on the 10th at 18:00 still
        /// covers the 10th at 08:00.
        /// </summary>
        private static bool Covers(DateTime start, DateTime end, DateTime moment)
        {
            // Dates only — compares calendar days.
            return start.Date <= moment.Date && end.Date >= moment.Date;
        }

        /// <summary>
        /// Maps the weekday to its column. Saturday is the only named DayOfWeek value that reaches
        /// the default branch.
        /// </summary>
        private static Guid? DayId(TimeZoneScheduleDto row, DayOfWeek day)
        {
            switch (day)
            {
                case DayOfWeek.Sunday: return row.Sun;
                case DayOfWeek.Monday: return row.Mon;
                case DayOfWeek.Tuesday: return row.Tue;
                case DayOfWeek.Wednesday: return row.Wed;
                case DayOfWeek.Thursday: return row.Thu;
                case DayOfWeek.Friday: return row.Fri;
                default: return row.Sat;
            }
        }

        /// <summary>
        /// Same mapping for team day rows. An unset day gives whatever Guid the row holds, and
        /// AddClass drops Guid.Empty.
        /// </summary>
        private static Guid ClassForDay(SportTeamClassSportClassDto row, DayOfWeek day)
        {
            switch (day)
            {
                case DayOfWeek.Sunday: return row.Sun;
                case DayOfWeek.Monday: return row.Mon;
                case DayOfWeek.Tuesday: return row.Tue;
                case DayOfWeek.Wednesday: return row.Wed;
                case DayOfWeek.Thursday: return row.Thu;
                case DayOfWeek.Friday: return row.Fri;
                default: return row.Sat;
            }
        }

        /// <summary>
        /// The whole text must parse as a positive integer; surrounding whitespace is allowed. "3"
        /// or " 3 " gives 3, while "0", "-2", "3 doors" or blank text give 1.
        /// </summary>
        private static int ReadOpens(string text)
        {
            if (string.IsNullOrWhiteSpace(text))
                return 1;

            int opens;
            return int.TryParse(text, out opens) && opens > 0 ? opens : 1;
        }

        /// <summary>
        /// Invariant culture is tried first, and pt-PT is used only when that parse fails. "12.5"
        /// gives 12.5 from the first attempt, which takes no group separator, so "12,5" gives 12.5
        /// from the second. Blank text returns false with value 0, and callers
        /// then fall back to their own default.
        /// </summary>
        private static bool TryBalance(string text, out double value)
        {
            // Reset first so that every false return leaves value at 0.
            value = 0.0;
            if (string.IsNullOrWhiteSpace(text))
                return false;
            return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value)
                || double.TryParse(text, NumberStyles.Any, CultureInfo.GetCultureInfo("pt-PT"), out value);
        }
    }
}
