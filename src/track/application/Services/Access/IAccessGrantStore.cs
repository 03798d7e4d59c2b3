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
        ParameterSettings LoadSettings();

        /// <summary>
        /// Looks up the device by identifier.
        /// </summary>
        /// <param name="deviceId">The device identifier.</param>
        DeviceDto FindDevice(Guid deviceId);

        /// <summary>
        /// Lists the Inbio door configurations of a device.
        /// </summary>
        /// <param name="deviceId">The device identifier.</param>
        IReadOnlyList<DeviceInbioConfigurationDto> ListInbioDoors(Guid deviceId);

        /// <summary>
        /// Looks up the employee by number.
        /// </summary>
        /// <param name="number">The employee number.</param>
        EmployeeDto FindEmployee(int number);

        /// <summary>
        /// Looks up the visitor by number.
        /// </summary>
        /// <param name="number">The visitor number.</param>
        VisitorDto FindVisitor(int number);

        /// <summary>
        /// Checks whether the employee is assigned to the device.
        /// </summary>
        /// <param name="employeeId">The employee identifier.</param>
        /// <param name="deviceId">The device identifier.</param>
        bool EmployeeAssignedToDevice(Guid employeeId, Guid deviceId);

        /// <summary>
        /// Checks whether the employee is assigned to the door.
        /// </summary>
        /// <param name="employeeId">The employee identifier.</param>
        /// <param name="doorId">The door identifier.</param>
        bool EmployeeAssignedToDoor(Guid employeeId, Guid doorId);

        /// <summary>
        /// Checks whether the visitor is assigned to the device.
        /// </summary>
        /// <param name="visitorId">The visitor identifier.</param>
        /// <param name="deviceId">The device identifier.</param>
        bool VisitorAssignedToDevice(Guid visitorId, Guid deviceId);

        /// <summary>
        /// Checks whether the visitor is assigned to the door.
        /// </summary>
        /// <param name="visitorId">The visitor identifier.</param>
        /// <param name="doorId">The door identifier.</param>
        bool VisitorAssignedToDoor(Guid visitorId, Guid doorId);

        /// <summary>
        /// The name of the holiday falling on the date.
        /// </summary>
        /// <param name="date">The date.</param>
        string HolidayName(DateTime date);

        /// <summary>
        /// Checks whether the employee is on vacation on the day.
        /// </summary>
        /// <param name="employeeId">The employee identifier.</param>
        /// <param name="day">The day.</param>
        bool EmployeeOnVacation(Guid employeeId, DateTime day);

        /// <summary>
        /// Checks whether the employee is on an absence on the day.
        /// </summary>
        /// <param name="employeeId">The employee identifier.</param>
        /// <param name="day">The day.</param>
        bool EmployeeOnAbsence(Guid employeeId, DateTime day);

        /// <summary>
        /// Checks whether the employee has a movement in the interval.
        /// </summary>
        /// <param name="employeeId">The employee identifier.</param>
        /// <param name="from">The interval start.</param>
        /// <param name="to">The interval end.</param>
        /// <param name="timeOnly">Whether only time movements count.</param>
        bool HasEmployeeMovementInInterval(Guid employeeId, DateTime from, DateTime to, bool timeOnly);

        /// <summary>
        /// Looks up the employee's most recent movement before the instant.
        /// </summary>
        /// <param name="employeeId">The employee identifier.</param>
        /// <param name="before">The instant the search ends at.</param>
        AccessGrantMovementRowDto LastEmployeeMovement(Guid employeeId, DateTime before);

        /// <summary>
        /// Looks up the employee's most recent granted movement in the interval.
        /// </summary>
        /// <param name="employeeId">The employee identifier.</param>
        /// <param name="from">The interval start.</param>
        /// <param name="to">The interval end.</param>
        AccessGrantMovementRowDto LastGrantedEmployeeMovement(Guid employeeId, DateTime from, DateTime to);

        /// <summary>
        /// Lists the day's schedules resolved for the employee on the date.
        /// </summary>
        /// <param name="employeeId">The employee identifier.</param>
        /// <param name="date">The date.</param>
        IReadOnlyList<AccessGrantScheduleRowDto> EmployeeDailySchedules(Guid employeeId, DateTime date);

        /// <summary>
        /// Lists the day's schedules resolved for the employee's timezone group on the date.
        /// </summary>
        /// <param name="employeeId">The employee identifier.</param>
        /// <param name="date">The date.</param>
        IReadOnlyList<AccessGrantScheduleRowDto> EmployeeGroupDailySchedules(Guid employeeId, DateTime date);

        /// <summary>
        /// Looks up the first of the employee's timezone schedules for the date bound to the device.
        /// </summary>
        /// <param name="employeeId">The employee identifier.</param>
        /// <param name="deviceId">The device identifier.</param>
        /// <param name="date">The date.</param>
        /// <param name="useGroups">Whether the lookup runs in the employee's group timezones rather than in the employee's own.</param>
        AccessGrantScheduleRowDto FirstEmployeeTimeZoneSchedule(Guid employeeId, Guid deviceId, DateTime date, bool useGroups);

        /// <summary>
        /// Looks up the visitor's card requisition matching the number.
        /// </summary>
        /// <param name="visitorId">The visitor identifier.</param>
        /// <param name="cardNumber">The card number.</param>
        VisitorCardRequisitionDto FindVisitorCard(Guid visitorId, string cardNumber);

        /// <summary>
        /// Persists the card requisition's current state.
        /// </summary>
        /// <param name="card">The modified card requisition.</param>
        void UpdateVisitorCard(VisitorCardRequisitionDto card);

        /// <summary>
        /// The balance of the visitor master responsible for the visitor, or the visitor's own balance.
        /// </summary>
        /// <param name="visitor">The visitor.</param>
        /// <param name="ownBalance">The visitor's own balance.</param>
        double MasterBalance(VisitorDto visitor, double ownBalance);

        /// <summary>
        /// The unit price of the card requisition.
        /// </summary>
        /// <param name="card">The card requisition.</param>
        double CardUnitPrice(VisitorCardRequisitionDto card);

        /// <summary>
        /// Checks whether the visitor has a granted movement in the interval.
        /// </summary>
        /// <param name="visitorId">The visitor identifier.</param>
        /// <param name="from">The interval start.</param>
        /// <param name="to">The interval end.</param>
        bool HasGrantedVisitorMovement(Guid visitorId, DateTime from, DateTime to);

        /// <summary>
        /// Looks up the visitor's most recent granted movement in the interval.
        /// </summary>
        /// <param name="visitorId">The visitor identifier.</param>
        /// <param name="from">The interval start.</param>
        /// <param name="to">The interval end.</param>
        AccessGrantMovementRowDto LastGrantedVisitorMovement(Guid visitorId, DateTime from, DateTime to);

        /// <summary>
        /// Counts the visitor's granted movements in the interval.
        /// </summary>
        /// <param name="visitorId">The visitor identifier.</param>
        /// <param name="from">The interval start.</param>
        /// <param name="to">The interval end.</param>
        int CountGrantedVisitorMovements(Guid visitorId, DateTime from, DateTime to);

        /// <summary>
        /// Lists the day's schedules resolved for the visitor's own timezone on the date.
        /// </summary>
        /// <param name="visitorNumber">The visitor's number.</param>
        /// <param name="date">The date.</param>
        IReadOnlyList<AccessGrantScheduleRowDto> VisitorDailySchedules(int visitorNumber, DateTime date);

        /// <summary>
        /// Lists the day's schedules resolved for the visitor's timezone groups on the date.
        /// </summary>
        /// <param name="visitorId">The visitor identifier.</param>
        /// <param name="date">The date.</param>
        IReadOnlyList<AccessGrantScheduleRowDto> VisitorGroupDailySchedules(Guid visitorId, DateTime date);

        /// <summary>
        /// Lists the visitor's own timezone schedules bound to the device.
        /// </summary>
        /// <param name="visitorId">The visitor identifier.</param>
        /// <param name="deviceId">The device identifier.</param>
        /// <param name="date">The date.</param>
        IReadOnlyList<AccessGrantScheduleRowDto> VisitorOwnTimeZoneSchedules(Guid visitorId, Guid deviceId, DateTime date);

        /// <summary>
        /// Lists the group timezone schedules of the visitor's groups bound to the device.
        /// </summary>
        /// <param name="visitorId">The visitor identifier.</param>
        /// <param name="deviceId">The device identifier.</param>
        /// <param name="date">The date.</param>
        IReadOnlyList<AccessGrantScheduleRowDto> VisitorGroupTimeZoneSchedules(Guid visitorId, Guid deviceId, DateTime date);

        /// <summary>
        /// Checks whether the device belongs to an access zone.
        /// </summary>
        /// <param name="deviceId">The device identifier.</param>
        bool DeviceInAccessZone(Guid deviceId);

        /// <summary>
        /// Lists the visitor's sport classes bound to the device at the moment.
        /// </summary>
        /// <param name="visitorId">The visitor identifier.</param>
        /// <param name="deviceId">The device identifier.</param>
        /// <param name="moment">The moment.</param>
        IReadOnlyList<SportClassDto> VisitorSportClasses(Guid visitorId, Guid deviceId, DateTime moment);

        /// <summary>
        /// Computes the entry limits for a sport class entry.
        /// </summary>
        /// <param name="visitorId">The visitor identifier.</param>
        /// <param name="deviceId">The device identifier.</param>
        /// <param name="moment">The moment.</param>
        AccessSportLimits SportLimits(Guid visitorId, Guid deviceId, DateTime moment);

        /// <summary>
        /// Records a visitor class entry at the moment.
        /// </summary>
        /// <param name="visitorId">The visitor identifier.</param>
        /// <param name="classId">The sport class identifier.</param>
        /// <param name="moment">The moment.</param>
        void AddSportClassEntry(Guid visitorId, Guid classId, DateTime moment);

        /// <summary>
        /// Inserts the employee movement.
        /// </summary>
        /// <param name="movement">The movement to insert.</param>
        void AddEmployeeMovement(MovementDto movement);

        /// <summary>
        /// Inserts the employee movement log.
        /// </summary>
        /// <param name="log">The log to insert.</param>
        void AddEmployeeLog(MovimentLogDto log);

        /// <summary>
        /// Inserts the visitor movement.
        /// </summary>
        /// <param name="movement">The movement to insert.</param>
        void AddVisitorMovement(MovimentVisitorDto movement);

        /// <summary>
        /// Inserts the visitor movement log.
        /// </summary>
        /// <param name="log">The log to insert.</param>
        void AddVisitorLog(MovimentVisitorLogDto log);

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
        Guid? LastVisitorDirection(Guid visitorId, DateTime day);
    }
}
