/*
 * Evaluates access requests from employees and visitors against an injected store and writes an
 * audit movement row for most outcomes. Each public check wraps a private evaluator. The evaluator
 * reads the current settings, looks up the person and writes a log row, then walks an ordered
 * chain of checks in which the first decisive one saves a movement and returns. Employees get a
 * bool, while visitors get an int code that is negative for denials and positive for the kind of
 * grant. Schedule windows, anti-passback, minimum intervals between movements and visitor balance
 * charging are shared helpers further down, and every persistence call goes through the store
 * field.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using track.application.Dtos.Helpers;
using track.domain;
using track.domain.Entities;
using track.infrastructure.logging;

namespace track.application.Services.Access
{
    /// <summary>
    /// Decides whether an employee or a visitor may pass a device or door and records
    /// the resulting movement.
    /// </summary>
    public sealed class AccessGrantService : IAccessGrantService
    {
        /// <summary>
        /// Sole collaborator: every settings read, lookup and count, and every log, movement or
        /// card write in this class, is a call on this store.
        /// </summary>
        private readonly IAccessGrantStore _store;

        public AccessGrantService(IAccessGrantStore store)
        {
            _store = store;
        }

        /// <inheritdoc />
        public ParameterSettings CurrentSettings()
        {
            // Read on every evaluation, no caching.
            return _store.LoadSettings() ?? new ParameterSettings();
        }

        /// <inheritdoc />
        public AccessCardPerson FindCard(string cardNumber)
        {
            // Passes straight through to the store; unlike the two evaluators below, it adds no
            // exception handling or logging.
            return _store.FindCard(cardNumber);
        }

        /// <inheritdoc />
        public string LastVisitorDirectionId(string personId)
        {
            // An unparsable or empty identifier returns null before the store is queried, so
            // callers get null both for bad input and for a visitor with no recorded direction.
            if (!Guid.TryParse(personId, out Guid id) || id == Guid.Empty)
            {
                return null;
            }

            // The lookup is bounded by the current clock rather than by any request time; a found
            // direction is returned as its Guid text, otherwise null.
            var direction = _store.LastVisitorDirection(id, DateTime.Now);
            return direction.HasValue ? direction.Value.ToString() : null;
        }

        /// <inheritdoc />
        public bool HasEmployeeAccess(AccessGrantRequest request)
        {
            try
            {
                // A null request is replaced by a default one so the evaluator never dereferences
                // null. Any exception thrown during the evaluation, including one from the store,
                // is logged below and turned into a denial.
                return EvaluateEmployee(request ?? new AccessGrantRequest());
            }
            catch (Exception exception)
            {
                // With a null request the message shows "?" in place of the number; this path adds
                // only the log line and no movement row of its own.
                AppLog.Log.Error($"HasEmployeeAccess failed for employee {request?.Number.ToString() ?? "?"}.", exception);
                return false;
            }
        }

        /// <inheritdoc />
        public int HasVisitorAccess(AccessGrantRequest request)
        {
            try
            {
                // Same wrapping as the employee check, but the failure result is the code -26,
                // which keeps to the rule that negative codes mean denial.
                return EvaluateVisitor(request ?? new AccessGrantRequest());
            }
            catch (Exception exception)
            {
                AppLog.Log.Error($"HasVisitorAccess failed for visitor {request?.Number.ToString() ?? "?"}.", exception);
                return -26;
            }
        }

        // =====================================================================
        // Employees
        // =====================================================================

        private bool EvaluateEmployee(AccessGrantRequest request)
        {
            // Settings come from CurrentSettings, which falls back to a default instance when the
            // store has none. The device may be null here; the time-punch step further down treats
            // a null device as both a time and an access device.
            ParameterSettings settings = CurrentSettings();
            DeviceDto device = _store.FindDevice(request.DeviceId);
            IReadOnlyList<DeviceInbioConfigurationDto> doors = _store.ListInbioDoors(request.DeviceId);
            AccessDeviceClassification kind = AccessDeviceClassifier.Classify(device, request, doors);

            // An unknown employee ends the evaluation with a warning only: no log row and no
            // movement are saved, and the caller simply sees a denial.
            EmployeeDto employee = _store.FindEmployee(request.Number);
            if (employee is null)
            {
                AppLog.Log.Warn($"HasEmployeeAccess: employee {request.Number} was not found on device {request.DeviceId}.");
                return false;
            }

            // Inactive employees get a denied movement flagged as manually classified. This return
            // comes before the log row below, so they leave no log entry.
            if (!employee.Enable)
            {
                SaveEmployee(request, employee.IdEmployees, kind, AppIdentifiers.idMovimentsTypeAccessDenied, kind.DoorMovementType, AccessGrantMessages.InactiveEmployee, true);
                return false;
            }

            // Every employee reaching this point gets one log row, written before any decision.
            // Its direction is taken from the classification as it stands now, before the
            // device-defined branch may rewrite it.
            _store.AddEmployeeLog(BuildEmployeeLog(request, employee.IdEmployees, kind));

            // Devices that already record their own entry/exit and decide the access on
            // their own skip the scheduling below.
            if (kind.TimeAndAccessDefinedInDevice)
            {
                // For devices that decide on their own, AttState picks the outcome directly: 0
                // saves an entry-work punch and 1 an exit-work punch, both as time-only movements
                // with the door type forced to match. Any other AttState except 2 falls through to
                // the checks below.
                if (request.AttState == 0) return SaveEmployee(request, employee.IdEmployees, TimeOnly(kind, entry: true), AppIdentifiers.idMovimentsTypeEntryWork, AppIdentifiers.idMovimentsDirectionEntry, AccessGrantMessages.AccessAllowed, true);
                if (request.AttState == 1) return SaveEmployee(request, employee.IdEmployees, TimeOnly(kind, entry: false), AppIdentifiers.idMovimentsTypeExitWork, AppIdentifiers.idMovimentsDirectionExit, AccessGrantMessages.AccessAllowed, true);
                // AttState 2 turns the movement into a pure access event with the entry/exit door
                // type and grants it without any assignment or schedule check.
                if (request.AttState == 2)
                {
                    kind.IsTimeMovement = false;
                    kind.IsAccessMovement = true;
                    kind.DoorMovementType = AppIdentifiers.idDoorMovimentTypeEntryExit;
                    return SaveEmployee(request, employee.IdEmployees, kind, AppIdentifiers.idMovimentsTypeAccessGranted, AppIdentifiers.idMovimentsDirectionEntryExit, AccessGrantMessages.AccessAllowed, true);
                }
            }

            // Time-only movements are dropped when another one lies within the minimum interval.
            if (kind.IsTimeMovement && !kind.IsAccessMovement && !request.IgnoreTimeBetweenMovements && settings.TimeBetweenMovs > 0)
            {
                // Example: with TimeBetweenMovs 5 and a request at 10:00, any time-only movement
                // between 09:55 and 10:05 makes this punch a repeat. It returns false without
                // saving a movement, so the repeat is dropped rather than recorded as a denial.
                var from = request.Date.AddMinutes(-settings.TimeBetweenMovs);
                var to = request.Date.AddMinutes(settings.TimeBetweenMovs);
                if (_store.HasEmployeeMovementInInterval(employee.IdEmployees, from, to, timeOnly: true))
                {
                    return false;
                }
            }

            // Time movements with a classified direction end here: EntryOrExit 0 saves an
            // entry-work punch and 1 an exit-work punch, with no assignment or schedule check.
            // Because both return, the hybrid block below is only reached when EntryOrExit holds
            // some other value.
            if (kind.IsTimeMovement && kind.EntryOrExit == 0)
            {
                return SaveEmployee(request, employee.IdEmployees, kind, AppIdentifiers.idMovimentsTypeEntryWork, AppIdentifiers.idMovimentsDirectionEntry, AccessGrantMessages.AccessAllowed, true);
            }

            if (kind.IsTimeMovement && kind.EntryOrExit == 1)
            {
                return SaveEmployee(request, employee.IdEmployees, kind, AppIdentifiers.idMovimentsTypeExitWork, AppIdentifiers.idMovimentsDirectionExit, AccessGrantMessages.AccessAllowed, true);
            }

            // Inbio/C3 hybrid terminals: an entry door also marks the arrival.
            if (kind.IsTimeMovement && kind.IsAccessMovement && kind.IsInbioOrC3 && !request.IgnoreTimeBetweenMovements)
            {
                // Door rows keep the door number as text; MatchesDoor parses it, so a missing or
                // non-numeric row never matches and the block is skipped.
                var door = doors?.FirstOrDefault(row => MatchesDoor(row, request.DoorNumber));
                // Only a door row configured as entry (EntryOrExit 0) qualifies, and a negative
                // TimeBetweenMovs disables the whole block.
                if (door is not null && door.EntryOrExit == 0 && settings.TimeBetweenMovs >= 0)
                {
                    var from = request.Date.AddMinutes(-settings.TimeBetweenMovs);
                    var to = request.Date.AddMinutes(settings.TimeBetweenMovs);
                    // With TimeBetweenMovs 0 the interval query is skipped and recent stays false.
                    // Unlike the time-only filter above, this query passes timeOnly false.
                    bool recent = settings.TimeBetweenMovs > 0 && _store.HasEmployeeMovementInInterval(employee.IdEmployees, from, to, timeOnly: false);

                    // Only AttState 0 or 1 is saved here. A recent movement or any other AttState
                    // falls through to the access checks that follow, so the event is still
                    // evaluated as an access attempt.
                    if (!recent && request.AttState == 0)
                    {
                        return SaveEmployee(request, employee.IdEmployees, kind, AppIdentifiers.idMovimentsTypeEntryWork, AppIdentifiers.idMovimentsDirectionEntry, AccessGrantMessages.AccessAllowed, true);
                    }

                    if (!recent && request.AttState == 1)
                    {
                        return SaveEmployee(request, employee.IdEmployees, kind, AppIdentifiers.idMovimentsTypeExitWork, AppIdentifiers.idMovimentsDirectionExit, AccessGrantMessages.AccessAllowed, true);
                    }
                }
            }

            // Time-only devices that were found nowhere in the pass above.
            bool deviceSentTime = device is null || device.IsTimeDevice;
            // The punch path is taken when the device is a time device and either the event is an
            // explicit entry or exit (TnaEvent 0 or 1) or the device does not accept access.
            // Example: a null device with TnaEvent 2 counts as accepting access, so it is not
            // punched and goes on to the access checks.
            bool deviceAccepts = device is null || device.IsAccessDevice;

            if (deviceSentTime && (request.TnaEvent == 0 || request.TnaEvent == 1 || !deviceAccepts))
            {
                return SaveClassifiedTimePunch(request, employee.IdEmployees, kind, settings);
            }

            // Assignment is checked against the door when the access came through a door,
            // otherwise against the device. Denials from here on are saved with manuallyClassified
            // false.
            if (request.AccessDoneByDoor)
            {
                if (!_store.EmployeeAssignedToDoor(employee.IdEmployees, request.DoorId))
                {
                    SaveEmployee(request, employee.IdEmployees, kind, AppIdentifiers.idMovimentsTypeAccessDenied, kind.DoorMovementType, AccessGrantMessages.UnassociatedEmployeeWithDoor, false);
                    return false;
                }
            }
            else if (!_store.EmployeeAssignedToDevice(employee.IdEmployees, request.DeviceId))
            {
                SaveEmployee(request, employee.IdEmployees, kind, AppIdentifiers.idMovimentsTypeAccessDenied, kind.DoorMovementType, AccessGrantMessages.UnassociatedEmployeeWithDevice, false);
                return false;
            }

            // When the request says schedules need not be checked, an assigned employee is granted
            // at once. The movement direction is derived from the classified door type.
            if (!request.MustCheckAccessSchedules)
            {
                return SaveEmployee(request, employee.IdEmployees, kind, AppIdentifiers.idMovimentsTypeAccessGranted, AccessDeviceClassifier.DirectionFromDoor(kind.DoorMovementType), AccessGrantMessages.AccessAllowed, true);
            }

            // The exemption checks run in a fixed order: holiday, vacation, absence,
            // anti-passback, parking. The first that fails decides which message is recorded, and
            // any non-empty holiday name for the request date denies.
            if (!request.AllowAccessOnHolidays)
            {
                string holiday = _store.HolidayName(request.Date);
                if (!string.IsNullOrEmpty(holiday))
                {
                    SaveEmployee(request, employee.IdEmployees, kind, AppIdentifiers.idMovimentsTypeAccessDenied, kind.DoorMovementType, AccessGrantMessages.Holiday(holiday), false);
                    return false;
                }
            }

            if (!request.AllowAccessOnVacations)
            {
                // Vacation and absence are looked up for the calendar day only
                // (request.Date.Date), so the time of day plays no part.
                if (_store.EmployeeOnVacation(employee.IdEmployees, request.Date.Date))
                {
                    SaveEmployee(request, employee.IdEmployees, kind, AppIdentifiers.idMovimentsTypeAccessDenied, kind.DoorMovementType, AccessGrantMessages.EmployeeOnVacations, false);
                    return false;
                }
            }

            if (!request.AllowAccessOnAbsences)
            {
                if (_store.EmployeeOnAbsence(employee.IdEmployees, request.Date.Date))
                {
                    SaveEmployee(request, employee.IdEmployees, kind, AppIdentifiers.idMovimentsTypeAccessDenied, kind.DoorMovementType, AccessGrantMessages.EmployeeOnAbsence, false);
                    return false;
                }
            }

            // Anti-passback runs only when the employee setting enables it; the window and
            // direction rule it applies are described on DeniesEmployeeAntiPassback.
            if (settings.AntiPassbackEmployees && DeniesEmployeeAntiPassback(settings, request, employee.IdEmployees, kind))
            {
                SaveEmployee(request, employee.IdEmployees, kind, AppIdentifiers.idMovimentsTypeAccessDenied, kind.DoorMovementType, AccessGrantMessages.SameDirection, false);
                return false;
            }

            // A false ParkingLotAccess on the request denies with the full-lot message. This check
            // is only reached when schedules are being checked.
            if (!request.ParkingLotAccess)
            {
                SaveEmployee(request, employee.IdEmployees, kind, AppIdentifiers.idMovimentsTypeAccessDenied, kind.DoorMovementType, AccessGrantMessages.FullLotation, false);
                return false;
            }

            // Schedule matching: own schedules first, grouped schedules, then the time zones.
            var own = _store.EmployeeDailySchedules(employee.IdEmployees, request.Date);
            // Own schedules and then group schedules are tried with the request's tolerances
            // widening each window, boundaries included. The first row in store order that
            // contains the moment grants, and its window, placed on the request day, goes into the
            // message.
            var match = FirstMatch(request.Date, own, request.ToleranceBefore, request.ToleranceAfter, inclusive: true);
            if (match is not null)
            {
                return SaveEmployee(request, employee.IdEmployees, kind, AppIdentifiers.idMovimentsTypeAccessGranted, AccessDeviceClassifier.DirectionFromDoor(kind.DoorMovementType), $"Acesso efectuado no horário {AccessGrantMessages.HourInterval(OnDay(request.Date, match.Start), OnDay(request.Date, match.Stop))}", true);
            }

            var grouped = _store.EmployeeGroupDailySchedules(employee.IdEmployees, request.Date);
            var groupMatch = FirstMatch(request.Date, grouped, request.ToleranceBefore, request.ToleranceAfter, inclusive: true);
            if (groupMatch is not null)
            {
                return SaveEmployee(request, employee.IdEmployees, kind, AppIdentifiers.idMovimentsTypeAccessGranted, AccessDeviceClassifier.DirectionFromDoor(kind.DoorMovementType), $"Acesso efectuado no horário {AccessGrantMessages.HourInterval(OnDay(request.Date, groupMatch.Start), OnDay(request.Date, groupMatch.Stop))}", true);
            }

            // Time zones are matched with no tolerance but with the stop time extended to second
            // 59, so a zone ending at 18:30 still admits 18:30:45. Only the single time-zone row
            // returned by the store is considered, and the grant message carries its name.
            var timeZone = _store.FirstEmployeeTimeZoneSchedule(employee.IdEmployees, request.DeviceId, request.Date, kind.UseGroups);
            if (timeZone is not null && Matches(request.Date, WithEndSecond(timeZone, 59), TimeSpan.Zero, TimeSpan.Zero, inclusive: true))
            {
                return SaveEmployee(request, employee.IdEmployees, kind, AppIdentifiers.idMovimentsTypeAccessGranted, AccessDeviceClassifier.DirectionFromDoor(kind.DoorMovementType), $"Acesso efectuado no horário {timeZone.Name}", true);
            }

            // Nothing matched, so the attempt is saved as denied at this time.
            SaveEmployee(request, employee.IdEmployees, kind, AppIdentifiers.idMovimentsTypeAccessDenied, kind.DoorMovementType, AccessGrantMessages.EmployeeDeniedAtThisTime, false);
            return false;
        }

        // =====================================================================
        // Visitors
        // =====================================================================

        /// <summary>
        /// Negative codes are denials, positive codes are grants.
        /// </summary>
        private int EvaluateVisitor(AccessGrantRequest request)
        {
            // Settings are read the same way as for employees. An unknown visitor returns -1 with
            // only a warning, before any log row is written.
            ParameterSettings settings = CurrentSettings();
            VisitorDto visitor = _store.FindVisitor(request.Number);
            if (visitor is null)
            {
                AppLog.Log.Warn($"HasVisitorAccess: visitor {request.Number} was not found.");
                return -1;
            }

            // The direction comes straight from the request's door movement type, not from a
            // device classification. The log row is written before the active check, so inactive
            // or blocked visitors still leave a log entry.
            Guid direction = AccessDeviceClassifier.DirectionFromDoor(request.DoorMovementType);
            _store.AddVisitorLog(BuildVisitorLog(request, visitor.IdVisitors, direction));

            // Each denial from here saves a movement and returns its own negative code: -2
            // inactive, -3 access not allowed, then -4 or -6 for a missing door or device
            // assignment.
            if (!visitor.Active)
            {
                SaveVisitor(request, visitor.IdVisitors, AppIdentifiers.idMovimentsTypeAccessDenied, direction, AccessGrantMessages.InactiveVisitor, null, null);
                return -2;
            }

            if (!visitor.AllowAcess)
            {
                SaveVisitor(request, visitor.IdVisitors, AppIdentifiers.idMovimentsTypeAccessDenied, direction, AccessGrantMessages.AccessDeniedVisitor, null, null);
                return -3;
            }

            // A flag on the request can skip both assignment checks entirely.
            if (!request.IgnoreDoorAndDeviceValidation)
            {
                if (request.AccessDoneByDoor)
                {
                    if (!_store.VisitorAssignedToDoor(visitor.IdVisitors, request.DoorId))
                    {
                        SaveVisitor(request, visitor.IdVisitors, AppIdentifiers.idMovimentsTypeAccessDenied, direction, AccessGrantMessages.UnassociatedVisitorWithDoor, null, null);
                        return -4;
                    }
                }
                else if (!_store.VisitorAssignedToDevice(visitor.IdVisitors, request.DeviceId))
                {
                    SaveVisitor(request, visitor.IdVisitors, AppIdentifiers.idMovimentsTypeAccessDenied, direction, AccessGrantMessages.UnassociatedVisitorWithDoor, null, null);
                    return -6;
                }
            }

            // When a card row is found and the request carries a card number, that number is
            // copied onto the in-memory card. It reaches the store only if a balance step below
            // passes this card to UpdateVisitorCard.
            var card = _store.FindVisitorCard(visitor.IdVisitors, request.CardNumber);
            if (card is not null && !string.IsNullOrWhiteSpace(request.CardNumber))
            {
                card.CardNumber = request.CardNumber;
            }

            // Validity is checked against the current clock, not the request date. A card past its
            // expiring date, or before a set requisition date, is denied with -5 in both cases;
            // with no card row both checks are skipped.
            if (card is not null && DateTime.Now > card.ExpiringDate)
            {
                SaveVisitor(request, visitor.IdVisitors, AppIdentifiers.idMovimentsTypeAccessDenied, direction, AccessGrantMessages.CardExpired, null, null);
                return -5;
            }

            if (card?.RequisitionDate is not null && DateTime.Now < card.RequisitionDate.Value)
            {
                SaveVisitor(request, visitor.IdVisitors, AppIdentifiers.idMovimentsTypeAccessDenied, direction, AccessGrantMessages.CardNotActiveYet, null, null);
                return -5;
            }

            // Without schedule checks, an active and assigned visitor with a valid card is granted
            // with code 1. This happens before the holiday, anti-passback, sport-limit and balance
            // checks.
            if (!request.MustCheckAccessSchedules)
            {
                SaveVisitor(request, visitor.IdVisitors, AppIdentifiers.idMovimentsTypeAccessGranted, direction, AccessGrantMessages.AccessAllowed, null, null);
                return 1;
            }

            // A holiday denies with -7 unless the request allows access on holidays.
            if (!request.AllowAccessOnHolidays)
            {
                string holiday = _store.HolidayName(request.Date);
                if (!string.IsNullOrEmpty(holiday))
                {
                    SaveVisitor(request, visitor.IdVisitors, AppIdentifiers.idMovimentsTypeAccessDenied, direction, AccessGrantMessages.Holiday(holiday), null, null);
                    return -7;
                }
            }

            // Visitor's own time zone first, then the group time zone.
            var ownZones = _store.VisitorOwnTimeZoneSchedules(visitor.IdVisitors, request.DeviceId, request.Date);
            // Time zones use exclusive boundaries and zero tolerance, unlike the daily schedules
            // later. The found zone's name and id are kept for the grant message, and the id also
            // tags later denial and grant rows; with no zone both stay empty strings.
            var timeZone = FirstMatch(request.Date, ownZones, TimeSpan.Zero, TimeSpan.Zero, inclusive: false);
            string timeZoneName = timeZone?.Name ?? string.Empty;
            string timeZoneId = timeZone?.IdAccessSchedules.ToString() ?? string.Empty;

            if (timeZone is null)
            {
                // Group time zones are consulted only when no own zone matched, so the own zone
                // wins when both would match.
                var groupZones = _store.VisitorGroupTimeZoneSchedules(visitor.IdVisitors, request.DeviceId, request.Date);
                var groupZone = FirstMatch(request.Date, groupZones, TimeSpan.Zero, TimeSpan.Zero, inclusive: false);
                if (groupZone is not null)
                {
                    timeZone = groupZone;
                    timeZoneName = groupZone.Name ?? string.Empty;
                    timeZoneId = groupZone.IdAccessSchedules.ToString();
                }
            }

            // Here anti-passback is switched on by the request, not by a settings flag. An exit
            // door type returns -30 and every other type -29.
            if (request.AntiPassback && DeniesVisitorAntiPassback(settings, request, visitor.IdVisitors))
            {
                int code = request.DoorMovementType == AppIdentifiers.idDoorMovimentTypeExit ? -30 : -29;
                SaveVisitor(request, visitor.IdVisitors, AppIdentifiers.idMovimentsTypeAccessDenied, direction, AccessGrantMessages.SameDirection, timeZoneId, null);
                return code;
            }

            // Example: with a setting of 10 minutes and a request at 12:00, any granted movement
            // since 11:50 denies with -31. A setting of 0 or the request's ignore flag disables
            // this check.
            if (!request.IgnoreTimeBetweenMovements && settings.TimeToAllowVisitorAccessMovements > 0)
            {
                var since = request.Date.AddMinutes(-settings.TimeToAllowVisitorAccessMovements);
                if (_store.HasGrantedVisitorMovement(visitor.IdVisitors, since, request.Date))
                {
                    SaveVisitor(request, visitor.IdVisitors, AppIdentifiers.idMovimentsTypeAccessDenied, direction, AccessGrantMessages.MovementsTooShort, timeZoneId, null);
                    return -31;
                }
            }

            // An active sport class wins over every later check: an entry is recorded for the
            // class, the grant row carries the class id, and the code is 6. Sport limits and
            // balances are not applied on this path.
            var sportClass = FirstSportClass(visitor.IdVisitors, request);
            if (sportClass is not null)
            {
                _store.AddSportClassEntry(visitor.IdVisitors, sportClass.IdSportClasses, request.Date);
                SaveVisitor(request, visitor.IdVisitors, AppIdentifiers.idMovimentsTypeAccessGranted, direction, $"Acesso efectuado para a aula {sportClass.Name}", timeZoneId, sportClass.IdSportClasses.ToString());
                return 6;
            }

            // Visitors with daily or weekly sport limits are not charged the entry value below.
            bool isSportVisitor = false;
            // Sport limits apply only to entry door types, and a null limits record is replaced by
            // a fresh instance. Any positive daily or weekly quota marks the visitor as a sport
            // visitor, which later exempts them from the entry-value charge.
            if (request.DoorMovementType == AppIdentifiers.idDoorMovimentTypeEntry)
            {
                var sport = _store.SportLimits(visitor.IdVisitors, request.DeviceId, request.Date) ?? new AccessSportLimits();
                if (sport.DailyEntries > 0 || sport.WeekEntries > 0)
                {
                    isSportVisitor = true;
                }

                if (sport.DailyEntries > 0)
                {
                    // The date range is enforced only when a daily quota exists. It compares
                    // calendar days, so the start and end days are both valid.
                    if (request.Date.Date < sport.StartDate.Date || request.Date.Date > sport.EndDate.Date)
                    {
                        SaveVisitor(request, visitor.IdVisitors, AppIdentifiers.idMovimentsTypeAccessDenied, direction, AccessGrantMessages.InvalidSportDate, timeZoneId, null);
                        return -18;
                    }

                    var dayStart = request.Date.Date;
                    // Counts granted movements from midnight up to the next midnight. Example:
                    // with DailyEntries 2 and two grants already today, the count 2 reaches the
                    // quota and this third attempt gets -19.
                    int todayCount = _store.CountGrantedVisitorMovements(visitor.IdVisitors, dayStart, dayStart.AddDays(1));
                    if (todayCount >= sport.DailyEntries)
                    {
                        SaveVisitor(request, visitor.IdVisitors, AppIdentifiers.idMovimentsTypeAccessDenied, direction, AccessGrantMessages.InvalidSportDaily, timeZoneId, null);
                        return -19;
                    }
                }

                if (sport.WeekEntries > 0)
                {
                    // The weekly count covers seven days from the Monday given by StartOfWeek and
                    // denies with -20 once the quota is reached.
                    var weekStart = StartOfWeek(request.Date);
                    int weekCount = _store.CountGrantedVisitorMovements(visitor.IdVisitors, weekStart, weekStart.AddDays(7));
                    if (weekCount >= sport.WeekEntries)
                    {
                        SaveVisitor(request, visitor.IdVisitors, AppIdentifiers.idMovimentsTypeAccessDenied, direction, AccessGrantMessages.InvalidSportWeek, timeZoneId, null);
                        return -20;
                    }
                }

                if (sport.MonthEntries > 0)
                {
                    // The monthly window runs from the first of the month to the first of the
                    // next, and a full quota denies with -14. Unlike the daily and weekly quotas,
                    // a monthly quota does not set isSportVisitor.
                    var monthStart = new DateTime(request.Date.Year, request.Date.Month, 1);
                    int monthCount = _store.CountGrantedVisitorMovements(visitor.IdVisitors, monthStart, monthStart.AddMonths(1));
                    if (monthCount >= sport.MonthEntries)
                    {
                        SaveVisitor(request, visitor.IdVisitors, AppIdentifiers.idMovimentsTypeAccessDenied, direction, AccessGrantMessages.InvalidSportMonth, timeZoneId, null);
                        return -14;
                    }
                }
            }

            var groupSchedules = _store.VisitorGroupDailySchedules(visitor.IdVisitors, request.Date);
            // Group daily schedules use the request tolerances with inclusive bounds. A match
            // first goes through the balance check, whose non-zero code is returned as is, and
            // then grants with code 4 tagged with the schedule id.
            var groupMatch = FirstMatch(request.Date, groupSchedules, request.ToleranceBefore, request.ToleranceAfter, inclusive: true);
            if (groupMatch is not null)
            {
                int denied = DenyForBalance(request, visitor, card, settings, groupMatch.IdAccessSchedules.ToString(), direction);
                if (denied != 0)
                {
                    return denied;
                }

                SaveVisitor(request, visitor.IdVisitors, AppIdentifiers.idMovimentsTypeAccessGranted, direction, $"Acesso efectuado no horário {AccessGrantMessages.HourInterval(OnDay(request.Date, groupMatch.Start), OnDay(request.Date, groupMatch.Stop))}", groupMatch.IdAccessSchedules.ToString(), null);
                return 4;
            }

            // Individual daily schedules are looked up by the visitor's Number rather than
            // IdVisitors. A match grants with code 7 and skips the balance step.
            var daily = _store.VisitorDailySchedules(visitor.Number, request.Date);
            var dailyMatch = FirstMatch(request.Date, daily, request.ToleranceBefore, request.ToleranceAfter, inclusive: true);
            if (dailyMatch is not null)
            {
                SaveVisitor(request, visitor.IdVisitors, AppIdentifiers.idMovimentsTypeAccessGranted, direction, $"Acesso efectuado no horário {AccessGrantMessages.HourInterval(OnDay(request.Date, dailyMatch.Start), OnDay(request.Date, dailyMatch.Stop))}", dailyMatch.IdAccessSchedules.ToString(), null);
                return 7;
            }

            // A time zone found earlier grants with code 8. On an entry through a device in an
            // access zone, a non-sport visitor pays the device's entry value; every other case
            // goes through the prepaid balance check instead.
            if (timeZone is not null)
            {
                if (!isSportVisitor && request.DoorMovementType == AppIdentifiers.idDoorMovimentTypeEntry && _store.DeviceInAccessZone(request.DeviceId))
                {
                    int denied = DenyForEntryValue(request, visitor, card, settings, timeZoneId, direction);
                    if (denied != 0)
                    {
                        return denied;
                    }
                }
                else
                {
                    int denied = DenyForBalance(request, visitor, card, settings, timeZoneId, direction);
                    if (denied != 0)
                    {
                        return denied;
                    }
                }

                SaveVisitor(request, visitor.IdVisitors, AppIdentifiers.idMovimentsTypeAccessGranted, direction, $"Acesso efectuado no horário {timeZoneName}", timeZoneId, null);
                return 8;
            }

            // Reaching here means no time zone matched, so timeZoneId is always empty on this
            // denial row, which returns -25.
            SaveVisitor(request, visitor.IdVisitors, AppIdentifiers.idMovimentsTypeAccessDenied, direction, AccessGrantMessages.VisitorDeniedAtThisTime, timeZoneId, null);
            return -25;
        }

        /// <summary>
        /// Charges the device's entry value on the visitor card, for entries on a device
        /// that belongs to an access zone. Returns <c>0</c> when access may continue.
        /// </summary>
        private int DenyForEntryValue(AccessGrantRequest request, VisitorDto visitor, VisitorCardRequisitionDto card, ParameterSettings settings, string scheduleId, Guid direction)
        {
            // The device is read again for its entry value. A missing device, a value of 0 or
            // less, or a visitor with no card row means nothing is charged.
            double price = _store.FindDevice(request.DeviceId)?.EntryValue ?? 0;
            if (price <= 0 || card is null)
            {
                return 0;
            }

            // No charge is made when the setting skips repeat charges within one schedule and the
            // visitor's last grant today was on that schedule.
            if (SameScheduleSkip(settings, visitor.IdVisitors, scheduleId, request.Date))
            {
                return 0;
            }

            // An unparsable or empty balance counts as 0. Example: balance "3.5" and price 5 give
            // -1.5, which denies with -24 unless negative balances are allowed; if they are, the
            // card is stored with balance "-1.5".
            double balance = TryBalance(card.Balance, out double parsed) ? parsed : 0;
            if (!visitor.AllowNegativeBalance && (balance - price) < 0)
            {
                SaveVisitor(request, visitor.IdVisitors, AppIdentifiers.idMovimentsTypeAccessDenied, direction, AccessGrantMessages.NotEnoughBalance, scheduleId, null);
                return -24;
            }

            // The new balance is written with the invariant culture, so it always uses a dot
            // decimal separator, which the first parse in TryBalance accepts.
            card.Balance = (balance - price).ToString(CultureInfo.InvariantCulture);
            _store.UpdateVisitorCard(card);
            return 0;
        }

        /// <summary>
        /// Prepaid-card balance enforcement on entries when card control is active.
        /// Returns <c>0</c> when access may continue, otherwise the negative result code.
        /// </summary>
        private int DenyForBalance(AccessGrantRequest request, VisitorDto visitor, VisitorCardRequisitionDto card, ParameterSettings settings, string scheduleId, Guid direction)
        {
            // Charging happens only with card control active, a card row present and an entry door
            // type; anything else continues with 0.
            if (!request.HasCardControlActive || card is null || request.DoorMovementType != AppIdentifiers.idDoorMovimentTypeEntry)
            {
                return 0;
            }

            if (SameScheduleSkip(settings, visitor.IdVisitors, scheduleId, request.Date))
            {
                return 0;
            }

            double balance = TryBalance(card.Balance, out double parsed) ? parsed : 0;
            // The store derives a master balance from the visitor and the parsed card balance. A
            // master balance of 0 or less denies with -21 even when negative balances are allowed.
            double master = _store.MasterBalance(visitor, balance);
            if (master <= 0)
            {
                SaveVisitor(request, visitor.IdVisitors, AppIdentifiers.idMovimentsTypeAccessDenied, direction, AccessGrantMessages.NotEnoughBalance, scheduleId, null);
                return -21;
            }

            // A unit price of 0 or less lets the visitor in without a charge. Otherwise the master
            // balance must cover the price unless negatives are allowed, and the price is then
            // taken off the card's own balance; for example, card balance 3 and unit price 2 leave
            // "1" on the card.
            double unitPrice = _store.CardUnitPrice(card);
            if (unitPrice > 0)
            {
                if (!visitor.AllowNegativeBalance && (master - unitPrice) < 0)
                {
                    SaveVisitor(request, visitor.IdVisitors, AppIdentifiers.idMovimentsTypeAccessDenied, direction, AccessGrantMessages.NotEnoughBalance, scheduleId, null);
                    return -21;
                }

                card.Balance = (balance - unitPrice).ToString(CultureInfo.InvariantCulture);
                _store.UpdateVisitorCard(card);
            }

            return 0;
        }

        /// <summary>
        /// <see cref="ParameterSettings.DoNotDiscountInSameSchedule"/> - true when the
        /// visitor's last grant today happened on the same schedule, so no balance is
        /// discounted this time around.
        /// </summary>
        private bool SameScheduleSkip(ParameterSettings settings, Guid visitorId, string scheduleId, DateTime moment)
        {
            // No settings, the setting switched off, or an empty schedule id all mean the charge
            // applies.
            if (settings is null || !settings.DoNotDiscountInSameSchedule || string.IsNullOrEmpty(scheduleId))
            {
                return false;
            }

            // The last granted movement is searched from midnight of the moment's day up to the
            // moment, and schedule ids are compared case-insensitively as text.
            var last = _store.LastGrantedVisitorMovement(visitorId, moment.Date, moment);
            return last is not null && string.Equals(last.ScheduleId, scheduleId, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// The first visitor sport class active right now (15 minutes before to 15 min
        /// after the window, enabled, on a listed weekday).
        /// </summary>
        private SportClassDto FirstSportClass(Guid visitorId, AccessGrantRequest request)
        {
            // A null class list means no class; null and disabled entries inside it are skipped.
            var classes = _store.VisitorSportClasses(visitorId, request.DeviceId, request.Date);
            if (classes is null)
            {
                return null;
            }

            // An empty DaysWeek allows every day. Otherwise the weekday code must occur in the
            // text; for example, "246" admits Monday, Wednesday and Friday.
            string code = WeekDayCode(request.Date.DayOfWeek);
            foreach (var sportClass in classes)
            {
                if (sportClass is null || !sportClass.Enable)
                {
                    continue;
                }

                if (!string.IsNullOrWhiteSpace(sportClass.DaysWeek)
                    && sportClass.DaysWeek.IndexOf(code, StringComparison.Ordinal) < 0)
                {
                    continue;
                }

                // Example: a class from 18:00 to 19:00 admits requests from 17:45 to 19:15
                // inclusive, and the first class in list order that fits wins.
                DateTime from = OnDay(request.Date, sportClass.Start).AddMinutes(-15);
                DateTime to = OnDay(request.Date, sportClass.Stop).AddMinutes(15);
                if (request.Date >= from && request.Date <= to)
                {
                    return sportClass;
                }
            }

            return null;
        }

        /// <summary>
        /// Saves one time attendance punch for a device that only works as a clock.
        /// </summary>
        private bool SaveClassifiedTimePunch(AccessGrantRequest request, Guid employeeId, AccessDeviceClassification kind, ParameterSettings settings)
        {
            Guid movementType;
            Guid direction;

            // TnaEvent 0 and 1 fix the direction. Any other value uses automatic analysis when the
            // setting enables it, and otherwise maps AttState through MapAttState.
            if (request.TnaEvent == 0)
            {
                movementType = AppIdentifiers.idMovimentsTypeEntryWork;
                direction = AppIdentifiers.idMovimentsDirectionEntry;
            }
            else if (request.TnaEvent == 1)
            {
                movementType = AppIdentifiers.idMovimentsTypeExitWork;
                direction = AppIdentifiers.idMovimentsDirectionExit;
            }
            else if (settings.AutomaticAnalyseMovs)
            {
                // Toggle from the employee's last movement.
                var last = _store.LastEmployeeMovement(employeeId, request.Date);
                // The last movement the store returns for this employee and date decides: after an
                // entry-type movement an exit is saved, otherwise an entry. With no last movement,
                // the type tested is Guid.Empty.
                bool wasEntry = IsEntryType(last?.MovementType ?? Guid.Empty);
                movementType = wasEntry ? AppIdentifiers.idMovimentsTypeExitWork : AppIdentifiers.idMovimentsTypeEntryWork;
                direction = wasEntry ? AppIdentifiers.idMovimentsDirectionExit : AppIdentifiers.idMovimentsDirectionEntry;
            }
            else
            {
                MapAttState(request.AttState, out movementType, out direction);
            }

            // Punches are saved as allowed and flagged as manually classified, so this path
            // returns true.
            return SaveEmployee(request, employeeId, kind, movementType, direction, AccessGrantMessages.AccessAllowed, true);
        }

        /// <summary>
        /// <c>attState</c> on the time-clock protocols: 0 entry, 1 exit, 2 entry after
        /// break, 3 exit for break, 4 entry extra hours, 5 exit extra hours.
        /// </summary>
        private static void MapAttState(int attState, out Guid movementType, out Guid direction)
        {
            // AttState 0, and any value outside 1 to 5, falls to the default entry-work punch.
            switch (attState)
            {
                case 1:
                    movementType = AppIdentifiers.idMovimentsTypeExitWork;
                    direction = AppIdentifiers.idMovimentsDirectionExit;
                    break;

                case 2:
                    movementType = AppIdentifiers.idMovimentsTypeEntryAfterBreak;
                    direction = AppIdentifiers.idMovimentsDirectionEntry;
                    break;

                case 3:
                    movementType = AppIdentifiers.idMovimentsTypeExitForBreak;
                    direction = AppIdentifiers.idMovimentsDirectionExit;
                    break;

                case 4:
                    movementType = AppIdentifiers.idMovimentsTypeEntryExtraHours;
                    direction = AppIdentifiers.idMovimentsDirectionEntry;
                    break;

                case 5:
                    movementType = AppIdentifiers.idMovimentsTypeExitExtraHours;
                    direction = AppIdentifiers.idMovimentsDirectionExit;
                    break;

                default:
                    movementType = AppIdentifiers.idMovimentsTypeEntryWork;
                    direction = AppIdentifiers.idMovimentsDirectionEntry;
                    break;
            }
        }

        /// <summary>
        /// True for every entry-type movement code (0, 2 and 4).
        /// </summary>
        private static bool IsEntryType(Guid movementType)
        {
            return movementType == AppIdentifiers.idMovimentsTypeEntryWork
                || movementType == AppIdentifiers.idMovimentsTypeEntryAfterBreak
                || movementType == AppIdentifiers.idMovimentsTypeEntryExtraHours;
        }

        /// <summary>
        /// Employee anti-passback: the last <i>granted</i> access event must not be in
        /// the same direction. With the daily reset the movement window starts at the
        /// reset time - when that is still later than now it is rolled back a day.
        /// </summary>
        private bool DeniesEmployeeAntiPassback(ParameterSettings settings, AccessGrantRequest request, Guid employeeId, AccessDeviceClassification kind)
        {
            DateTime from;
            // Example: with the reset at 06:00 and a request at 03:00, today's 06:00 lies ahead,
            // so the window starts at 06:00 the previous day. Without the reset, the window
            // reaches back one year.
            if (settings.AntiPassbackReset)
            {
                from = new DateTime(request.Date.Year, request.Date.Month, request.Date.Day, settings.AntiPassbackTime.Hour, settings.AntiPassbackTime.Minute, settings.AntiPassbackTime.Second);
                if (from > request.Date)
                {
                    from = from.AddDays(-1);
                }
            }
            else
            {
                from = request.Date.AddYears(-1);
            }

            var last = _store.LastGrantedEmployeeMovement(employeeId, from, request.Date);
            // Only a last movement of the access-granted type counts, so denials and time punches
            // never block.
            if (last is null || last.MovementType != AppIdentifiers.idMovimentsTypeAccessGranted)
            {
                return false;
            }

            var requested = AccessDeviceClassifier.DirectionFromDoor(kind.DoorMovementType);
            // An entry/exit request is never blocked. Otherwise a repeat of the last granted
            // direction, such as two entries in a row, is denied.
            return requested != AppIdentifiers.idMovimentsDirectionEntryExit && last.DirectionId == requested;
        }

        /// <summary>
        /// Visitor anti-passback on the last granted event.
        /// </summary>
        private bool DeniesVisitorAntiPassback(ParameterSettings settings, AccessGrantRequest request, Guid visitorId)
        {
            DateTime from;
            // The window is built exactly as in the employee rule.
            if (settings.AntiPassbackReset)
            {
                from = new DateTime(request.Date.Year, request.Date.Month, request.Date.Day, settings.AntiPassbackTime.Hour, settings.AntiPassbackTime.Minute, settings.AntiPassbackTime.Second);
                if (from > request.Date)
                {
                    from = from.AddDays(-1);
                }
            }
            else
            {
                from = request.Date.AddYears(-1);
            }

            // Unlike the employee rule, any last granted visitor movement counts, with no check on
            // its movement type.
            var last = _store.LastGrantedVisitorMovement(visitorId, from, request.Date);
            if (last is null)
            {
                return false;
            }

            // Entry requests are blocked after a granted entry and exit requests after a granted
            // exit; the stored direction is accepted as either the door movement type id or the
            // direction id. Any other door type is never blocked.
            if (request.DoorMovementType == AppIdentifiers.idDoorMovimentTypeEntry)
            {
                return last.DirectionId == AppIdentifiers.idDoorMovimentTypeEntry
                    || last.DirectionId == AppIdentifiers.idMovimentsDirectionEntry;
            }

            return request.DoorMovementType == AppIdentifiers.idDoorMovimentTypeExit
                && (last.DirectionId == AppIdentifiers.idDoorMovimentTypeExit || last.DirectionId == AppIdentifiers.idMovimentsDirectionExit);
        }

        // =====================================================================
        // Audit rows
        // =====================================================================

        private bool SaveEmployee(AccessGrantRequest request, Guid employeeId, AccessDeviceClassification kind, Guid movementType, Guid direction, string info, bool manuallyClassified)
        {
            // Each call saves a new movement with a fresh id. The date fields split the request
            // date, while DateAdd and CreatedAt take the current clock; an empty work code is
            // stored as "0" and an empty door id as the default door.
            _store.AddEmployeeMovement(new MovementDto
            {
                IdMoviments = Guid.NewGuid(),
                IdEmployee = employeeId,
                Day = request.Date.Day,
                Month = request.Date.Month,
                Year = request.Date.Year,
                Date = request.Date,
                MovimentType = movementType,
                Device = request.DeviceId,
                InfoString = info ?? string.Empty,
                WorkCode = string.IsNullOrEmpty(request.WorkCode) ? "0" : request.WorkCode,
                IdDoor = request.DoorId == Guid.Empty ? AppIdentifiers.idDoors : request.DoorId,
                IdMovimentsDirection = direction,
                DoorID = request.DoorNumber,
                IsTimeMoviment = kind.IsTimeMovement,
                IsAccessMoviment = kind.IsAccessMovement,
                EventType = request.EventType,
                ManualyClassified = manuallyClassified,
                Approved = true,
                DateAdd = DateTime.Now,
                CreatedAt = DateTime.Now
            });

            // Always true, so grant paths return this result directly while denial paths ignore it
            // and return false themselves.
            return true;
        }

        private void SaveVisitor(AccessGrantRequest request, Guid visitorId, Guid movementType, Guid direction, string info, string scheduleId, string sportClassId)
        {
            // Visitor rows follow the same pattern as employee rows, with null schedule, sport
            // class, card and info values stored as empty strings. There is no return value;
            // callers return their own code.
            _store.AddVisitorMovement(new MovimentVisitorDto
            {
                IdMovimentsVisitos = Guid.NewGuid(),
                IdVisitors = visitorId,
                Day = request.Date.Day,
                Month = request.Date.Month,
                Year = request.Date.Year,
                Date = request.Date,
                MovimentType = movementType,
                Device = request.DeviceId,
                InfoString = info ?? string.Empty,
                IdDoor = request.DoorId == Guid.Empty ? AppIdentifiers.idDoors : request.DoorId,
                IdMovimentsDirection = direction,
                IdAccessSchedules = scheduleId ?? string.Empty,
                CardNumber = request.CardNumber ?? string.Empty,
                IdSportClasses = sportClassId ?? string.Empty,
                DoorID = request.DoorNumber,
                CreatedAt = DateTime.Now
            });
        }

        private static MovimentLogDto BuildEmployeeLog(AccessGrantRequest request, Guid employeeId, AccessDeviceClassification kind)
        {
            // Log rows record how the person verified (VerifyMethod), and they are written before,
            // and regardless of, the decision.
            return new MovimentLogDto
            {
                IdMovimentsLogs = Guid.NewGuid(),
                IdEmployee = employeeId,
                Date = request.Date,
                Day = request.Date.Day,
                Month = request.Date.Month,
                Year = request.Date.Year,
                AccessMethod = request.VerifyMethod,
                IdDevice = request.DeviceId,
                IdDoor = request.DoorId == Guid.Empty ? AppIdentifiers.idDoors : request.DoorId,
                IdMovimentsDirection = AccessDeviceClassifier.DirectionFromDoor(kind.DoorMovementType),
                CreatedAt = DateTime.Now
            };
        }

        private static MovimentVisitorLogDto BuildVisitorLog(AccessGrantRequest request, Guid visitorId, Guid direction)
        {
            return new MovimentVisitorLogDto
            {
                IdMovimentsLogs = Guid.NewGuid(),
                IdVisitors = visitorId,
                Date = request.Date,
                Day = request.Date.Day,
                Month = request.Date.Month,
                Year = request.Date.Year,
                AccessMethod = request.VerifyMethod,
                IdDevice = request.DeviceId,
                IdDoor = request.DoorId == Guid.Empty ? AppIdentifiers.idDoors : request.DoorId,
                IdMovimentsDirection = direction,
                CardNumber = request.CardNumber ?? string.Empty,
                CreatedAt = DateTime.Now
            };
        }

        /// <summary>
        /// Overwrites the classification's flags and door type to make it a time-only entry or
        /// exit, and returns it for passing on to SaveEmployee.
        /// </summary>
        private static AccessDeviceClassification TimeOnly(AccessDeviceClassification kind, bool entry)
        {
            kind.IsTimeMovement = true;
            kind.IsAccessMovement = false;
            kind.DoorMovementType = entry ? AppIdentifiers.idDoorMovimentTypeEntry : AppIdentifiers.idDoorMovimentTypeExit;
            return kind;
        }

        private static bool MatchesDoor(DeviceInbioConfigurationDto row, int doorNumber)
        {
            // The door number on the row is text; a null row, or a value that does not parse as an
            // integer, never matches.
            return row is not null && int.TryParse(row.DoorNumber, out int number) && number == doorNumber;
        }

        // =====================================================================
        // Schedule window helpers - shared by employees and visitors
        // =====================================================================

        /// <summary>
        /// First row whose window contains the moment, in list order.
        /// </summary>
        private static AccessGrantScheduleRowDto FirstMatch(DateTime moment, IReadOnlyList<AccessGrantScheduleRowDto> rows, TimeSpan before, TimeSpan after, bool inclusive)
        {
            // A null list yields no match; null rows inside it are skipped by Matches.
            if (rows is null)
            {
                return null;
            }

            foreach (var row in rows)
            {
                if (Matches(moment, row, before, after, inclusive))
                {
                    return row;
                }
            }

            return null;
        }

        private static bool Matches(DateTime moment, AccessGrantScheduleRowDto row, TimeSpan before, TimeSpan after, bool inclusive)
        {
            if (row is null)
            {
                return false;
            }

            // Both ends are placed on the moment's own day, then widened by the tolerances.
            // Example: a 09:00-17:00 window with 10 minutes before gives a start of 08:50.
            DateTime from = OnDay(moment, row.Start).Subtract(before);
            DateTime to = OnDay(moment, row.Stop).Add(after);

            // Inclusive mode admits a moment exactly on the boundaries. Exclusive mode, used for
            // visitor time zones, rejects a moment exactly at the start or the stop.
            return inclusive ? moment >= from && moment <= to : moment > from && moment < to;
        }

        /// <summary>
        /// Returns a copy whose stop has the given second, keeping the stop's date, hour and
        /// minute; with 59, a stop of 18:30:00 becomes 18:30:59.
        /// </summary>
        private static AccessGrantScheduleRowDto WithEndSecond(AccessGrantScheduleRowDto row, int second)
        {
            if (row is null)
            {
                return null;
            }

            // New instance, so the caller's row is left untouched.
            return new AccessGrantScheduleRowDto
            {
                IdAccessSchedules = row.IdAccessSchedules,
                Name = row.Name,
                Start = row.Start,
                Stop = new DateTime(row.Stop.Year, row.Stop.Month, row.Stop.Day, row.Stop.Hour, row.Stop.Minute, second),
            };
        }

        /// <summary>
        /// Puts the catalogued time of day on the evaluated day.
        /// </summary>
        private static DateTime OnDay(DateTime day, DateTime clock)
        {
            // Takes the date from the first argument and the hour, minute and second from the
            // second, dropping milliseconds.
            return new DateTime(day.Year, day.Month, day.Day, clock.Hour, clock.Minute, clock.Second);
        }

        /// <summary>
        /// Monday-based week.
        /// </summary>
        private static DateTime StartOfWeek(DateTime moment)
        {
            // DayOfWeek counts Sunday as 0, so this gives the days since Monday. Wednesday (3)
            // gives 2, and Sunday (0) gives (7 - 1) % 7 = 6, back to the previous Monday.
            int shift = (7 + ((int)moment.DayOfWeek - 1)) % 7;
            return moment.Date.AddDays(-shift);
        }

        /// <summary>
        /// Weekday code of a <c>daysWeek</c> list (Sunday is 1).
        /// </summary>
        private static string WeekDayCode(DayOfWeek day)
        {
            // Saturday falls to the default "7".
            return day switch
            {
                DayOfWeek.Sunday => "1",
                DayOfWeek.Monday => "2",
                DayOfWeek.Tuesday => "3",
                DayOfWeek.Wednesday => "4",
                DayOfWeek.Thursday => "5",
                DayOfWeek.Friday => "6",
                _ => "7",
            };
        }

        /// <summary>
        /// Balances are stored as text; they are parsed with the invariant culture
        /// first, then with the Portuguese one. The first takes no group separator, so "5,5" is
        /// left to the second.
        /// </summary>
        private static bool TryBalance(string text, out double value)
        {
            value = 0;
            if (string.IsNullOrWhiteSpace(text))
            {
                return false;
            }

            // Example: "12.5" parses with the invariant culture as 12.5. "5,5" fails there and
            // parses with pt-PT, where the comma is the decimal separator, as 5.5. If both parses
            // fail, the value is 0 and the result false.
            return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value)
                || double.TryParse(text, NumberStyles.Any, CultureInfo.GetCultureInfo("pt-PT"), out value);
        }
    }
}
