using System;
using System.Collections.Generic;
using track.application.Dtos.Helpers;
using track.domain.Entities;

namespace track.application.Services.Access
{
    /// <summary>
    /// Storage access used by <see cref="IAccessGrantService"/>.
    /// </summary>
    public interface IAccessGrantStore
    {
        /// <summary>
        /// Loads the parameter settings.
        /// </summary>
        track.application.Dtos.Helpers.ParameterSettings LoadSettings();

        /// <summary>
        /// Looks up the device by identifier.
        /// </summary>
        /// <param name="deviceId">The device identifier.</param>
        track.domain.Entities.DeviceDto FindDevice(System.Guid deviceId);

        /// <summary>
        /// Lists the Inbio door configurations of a device.
        /// </summary>
        /// <param name="deviceId">The device identifier.</param>
        System.Collections.Generic.IReadOnlyList<track.domain.Entities.DeviceInbioConfigurationDto> ListInbioDoors(System.Guid deviceId);

        /// <summary>
        /// Looks up the employee by number.
        /// </summary>
        /// <param name="number">The employee number.</param>
        track.domain.Entities.EmployeeDto FindEmployee(int number);

        /// <summary>
        /// Looks up the visitor by number.
        /// </summary>
        /// <param name="number">The visitor number.</param>
        track.domain.Entities.VisitorDto FindVisitor(int number);

        /// <summary>
        /// Checks whether the employee is assigned to the device.
        /// </summary>
        /// <param name="employeeId">The employee identifier.</param>
        /// <param name="deviceId">The device identifier.</param>
        bool EmployeeAssignedToDevice(System.Guid employeeId, System.Guid deviceId);

        /// <summary>
        /// Checks whether the employee is assigned to the door.
        /// </summary>
        /// <param name="employeeId">The employee identifier.</param>
        /// <param name="doorId">The door identifier.</param>
        bool EmployeeAssignedToDoor(System.Guid employeeId, System.Guid doorId);

        /// <summary>
        /// Checks whether the visitor is assigned to the device.
        /// </summary>
        /// <param name="visitorId">The visitor identifier.</param>
        /// <param name="deviceId">The device identifier.</param>
        bool VisitorAssignedToDevice(System.Guid visitorId, System.Guid deviceId);

        /// <summary>
        /// Checks whether the visitor is assigned to the door.
        /// </summary>
        /// <param name="visitorId">The visitor identifier.</param>
        /// <param name="doorId">The door identifier.</param>
        bool VisitorAssignedToDoor(System.Guid visitorId, System.Guid doorId);

        /// <summary>
        /// The name of the holiday falling on the date.
        /// </summary>
        /// <param name="date">The date.</param>
        string HolidayName(System.DateTime date);

        /// <summary>
        /// Checks whether the employee is on vacation on the day.
        /// </summary>
        /// <param name="employeeId">The employee identifier.</param>
        /// <param name="day">The day.</param>
        bool EmployeeOnVacation(System.Guid employeeId, System.DateTime day);

        /// <summary>
        /// Checks whether the employee is on an absence on the day.
        /// </summary>
        /// <param name="employeeId">The employee identifier.</param>
        /// <param name="day">The day.</param>
        bool EmployeeOnAbsence(System.Guid employeeId, System.DateTime day);

        /// <summary>
        /// Checks whether the employee has a movement in the interval.
        /// </summary>
        /// <param name="employeeId">The employee identifier.</param>
        /// <param name="from">The interval start.</param>
        /// <param name="to">The interval end.</param>
        /// <param name="timeOnly">Whether only time movements count.</param>
        bool HasEmployeeMovementInInterval(System.Guid employeeId, System.DateTime from, System.DateTime to, bool timeOnly);

        /// <summary>
        /// Looks up the employee's most recent movement before the instant.
        /// </summary>
        /// <param name="employeeId">The employee identifier.</param>
        /// <param name="before">The instant the search ends at.</param>
        track.application.Dtos.Helpers.AccessGrantMovementRowDto LastEmployeeMovement(System.Guid employeeId, System.DateTime before);

        /// <summary>
        /// Looks up the employee's most recent granted movement in the interval.
        /// </summary>
        /// <param name="employeeId">The employee identifier.</param>
        /// <param name="from">The interval start.</param>
        /// <param name="to">The interval end.</param>
        track.application.Dtos.Helpers.AccessGrantMovementRowDto LastGrantedEmployeeMovement(System.Guid employeeId, System.DateTime from, System.DateTime to);

        /// <summary>
        /// Lists the day's schedules resolved for the employee on the date.
        /// </summary>
        /// <param name="employeeId">The employee identifier.</param>
        /// <param name="date">The date.</param>
        System.Collections.Generic.IReadOnlyList<track.application.Dtos.Helpers.AccessGrantScheduleRowDto> EmployeeDailySchedules(System.Guid employeeId, System.DateTime date);

        /// <summary>
        /// Lists the day's schedules resolved for the employee's timezone group on the date.
        /// </summary>
        /// <param name="employeeId">The employee identifier.</param>
        /// <param name="date">The date.</param>
        System.Collections.Generic.IReadOnlyList<track.application.Dtos.Helpers.AccessGrantScheduleRowDto> EmployeeGroupDailySchedules(System.Guid employeeId, System.DateTime date);

        /// <summary>
        /// Looks up the first of the employee's timezone schedules for the date bound to the device.
        /// </summary>
        /// <param name="employeeId">The employee identifier.</param>
        /// <param name="deviceId">The device identifier.</param>
        /// <param name="date">The date.</param>
        /// <param name="useGroups">Whether the lookup runs in the employee's group timezones rather than in the employee's own.</param>
        track.application.Dtos.Helpers.AccessGrantScheduleRowDto FirstEmployeeTimeZoneSchedule(System.Guid employeeId, System.Guid deviceId, System.DateTime date, bool useGroups);

        /// <summary>
        /// Looks up the visitor's card requisition matching the number.
        /// </summary>
        /// <param name="visitorId">The visitor identifier.</param>
        /// <param name="cardNumber">The card number.</param>
        track.domain.Entities.VisitorCardRequisitionDto FindVisitorCard(System.Guid visitorId, string cardNumber);

        /// <summary>
        /// Persists the card requisition's current state.
        /// </summary>
        /// <param name="card">The modified card requisition.</param>
        void UpdateVisitorCard(track.domain.Entities.VisitorCardRequisitionDto card);

        /// <summary>
        /// The balance of the visitor master responsible for the visitor, or the visitor's own balance.
        /// </summary>
        /// <param name="visitor">The visitor.</param>
        /// <param name="ownBalance">The visitor's own balance.</param>
        double MasterBalance(track.domain.Entities.VisitorDto visitor, double ownBalance);

        /// <summary>
        /// The unit price of the card requisition.
        /// </summary>
        /// <param name="card">The card requisition.</param>
        double CardUnitPrice(track.domain.Entities.VisitorCardRequisitionDto card);

        /// <summary>
        /// Checks whether the visitor has a granted movement in the interval.
        /// </summary>
        /// <param name="visitorId">The visitor identifier.</param>
        /// <param name="from">The interval start.</param>
        /// <param name="to">The interval end.</param>
        bool HasGrantedVisitorMovement(System.Guid visitorId, System.DateTime from, System.DateTime to);

        /// <summary>
        /// Looks up the visitor's most recent granted movement in the interval.
        /// </summary>
        /// <param name="visitorId">The visitor identifier.</param>
        /// <param name="from">The interval start.</param>
        /// <param name="to">The interval end.</param>
        track.application.Dtos.Helpers.AccessGrantMovementRowDto LastGrantedVisitorMovement(System.Guid visitorId, System.DateTime from, System.DateTime to);

        /// <summary>
        /// Counts the visitor's granted movements in the interval.
        /// </summary>
        /// <param name="visitorId">The visitor identifier.</param>
        /// <param name="from">The interval start.</param>
        /// <param name="to">The interval end.</param>
        int CountGrantedVisitorMovements(System.Guid visitorId, System.DateTime from, System.DateTime to);

        /// <summary>
        /// Lists the day's schedules resolved for the visitor's own timezone on the date.
        /// </summary>
        /// <param name="visitorNumber">The visitor's number.</param>
        /// <param name="date">The date.</param>
        System.Collections.Generic.IReadOnlyList<track.application.Dtos.Helpers.AccessGrantScheduleRowDto> VisitorDailySchedules(int visitorNumber, System.DateTime date);

        /// <summary>
        /// Lists the day's schedules resolved for the visitor's timezone groups on the date.
        /// </summary>
        /// <param name="visitorId">The visitor identifier.</param>
        /// <param name="date">The date.</param>
        System.Collections.Generic.IReadOnlyList<track.application.Dtos.Helpers.AccessGrantScheduleRowDto> VisitorGroupDailySchedules(System.Guid visitorId, System.DateTime date);

        /// <summary>
        /// Lists the visitor's own timezone schedules bound to the device.
        /// </summary>
        /// <param name="visitorId">The visitor identifier.</param>
        /// <param name="deviceId">The device identifier.</param>
        /// <param name="date">The date.</param>
        System.Collections.Generic.IReadOnlyList<track.application.Dtos.Helpers.AccessGrantScheduleRowDto> VisitorOwnTimeZoneSchedules(System.Guid visitorId, System.Guid deviceId, System.DateTime date);

        /// <summary>
        /// Lists the group timezone schedules of the visitor's groups bound to the device.
        /// </summary>
        /// <param name="visitorId">The visitor identifier.</param>
        /// <param name="deviceId">The device identifier.</param>
        /// <param name="date">The date.</param>
        System.Collections.Generic.IReadOnlyList<track.application.Dtos.Helpers.AccessGrantScheduleRowDto> VisitorGroupTimeZoneSchedules(System.Guid visitorId, System.Guid deviceId, System.DateTime date);

        /// <summary>
        /// Checks whether the device belongs to an access zone.
        /// </summary>
        /// <param name="deviceId">The device identifier.</param>
        bool DeviceInAccessZone(System.Guid deviceId);

        /// <summary>
        /// Lists the visitor's sport classes bound to the device at the moment.
        /// </summary>
        /// <param name="visitorId">The visitor identifier.</param>
        /// <param name="deviceId">The device identifier.</param>
        /// <param name="moment">The moment.</param>
        System.Collections.Generic.IReadOnlyList<track.domain.Entities.SportClassDto> VisitorSportClasses(System.Guid visitorId, System.Guid deviceId, System.DateTime moment);

        /// <summary>
        /// Computes the entry limits for a sport class entry.
        /// </summary>
        /// <param name="visitorId">The visitor identifier.</param>
        /// <param name="deviceId">The device identifier.</param>
        /// <param name="moment">The moment.</param>
        AccessSportLimits SportLimits(System.Guid visitorId, System.Guid deviceId, System.DateTime moment);

        /// <summary>
        /// Records a visitor class entry at the moment.
        /// </summary>
        /// <param name="visitorId">The visitor identifier.</param>
        /// <param name="classId">The sport class identifier.</param>
        /// <param name="moment">The moment.</param>
        void AddSportClassEntry(System.Guid visitorId, System.Guid classId, System.DateTime moment);

        /// <summary>
        /// Inserts the employee movement.
        /// </summary>
        /// <param name="movement">The movement to insert.</param>
        void AddEmployeeMovement(track.domain.Entities.MovementDto movement);

        /// <summary>
        /// Inserts the employee movement log.
        /// </summary>
        /// <param name="log">The log to insert.</param>
        void AddEmployeeLog(track.domain.Entities.MovimentLogDto log);

        /// <summary>
        /// Inserts the visitor movement.
        /// </summary>
        /// <param name="movement">The movement to insert.</param>
        void AddVisitorMovement(track.domain.Entities.MovimentVisitorDto movement);

        /// <summary>
        /// Inserts the visitor movement log.
        /// </summary>
        /// <param name="log">The log to insert.</param>
        void AddVisitorLog(track.domain.Entities.MovimentVisitorLogDto log);

        /// <summary>
        /// Resolves a card number to the matching entity.
        /// </summary>
        /// <param name="cardNumber">The card number.</param>
        AccessCardPerson FindCard(string cardNumber);

        /// <summary>
        /// The direction of the visitor's last movement in the day.
        /// </summary>
        /// <param name="visitorId">The visitor identifier.</param>
        /// <param name="day">The day.</param>
        System.Nullable<System.Guid> LastVisitorDirection(System.Guid visitorId, System.DateTime day);
    }
}
