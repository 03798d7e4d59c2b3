using System;
using System.Collections.Generic;
using track.application.Dtos.Helpers;

namespace track.application.Interfaces
{
    /// <summary>Access schedules (soft deletes) and the schedule and movement rows access decisions read.</summary>
    public interface IAccessRepository
    {
        bool DeleteEmployeeScheduleByTimeZone(Guid employeeId, Guid timeZoneId, DateTime startDate, DateTime endDate);

        bool DeleteGroupScheduleByTimeZone(Guid groupId, Guid timeZoneId, DateTime startDate, DateTime endDate);

        bool DeleteVisitorScheduleByTimeZone(Guid visitorId, Guid timeZoneId, DateTime startDate, DateTime endDate);

        /// <summary>
        /// doorsInbio and floorsInEc16 are the bit sets that InbioDoorsHelper and Ec16FloorsHelper
        /// read; floorsInEc16 defaults to 0.
        /// </summary>
        bool DeleteEmployeeScheduleByDevice(Guid employeeId, Guid deviceId, DateTime startDate, DateTime endDate, int doorsInbio, int floorsInEc16 = 0);

        bool DeleteGroupScheduleByDevice(Guid groupId, Guid deviceId, DateTime startDate, DateTime endDate, int doorsInbio, int floorsInEc16 = 0);

        bool DeleteVisitorScheduleByDevice(Guid visitorId, Guid deviceId, DateTime startDate, DateTime endDate, int doorsInbio, int floorsInEc16 = 0);

        bool DeleteGroupAccessSchedule(Guid timeZoneId, DateTime fromDate);

        List<AccessGrantScheduleRowDto> ListEmployeeAccessSchedules(Guid employeeId, DateTime date);

        List<AccessGrantScheduleRowDto> ListVisitorSchedules(int visitorNumber, DateTime date);

        AccessGrantMovementRowDto LastGrantedEmployeeMovement(Guid employeeId, DateTime from, DateTime to);

        AccessGrantMovementRowDto LastGrantedVisitorMovement(Guid visitorId, DateTime from, DateTime to);

        List<AccessGrantMovementRowDto> ListGrantedVisitorMovements(Guid visitorId, DateTime from, DateTime to);

        /// <summary>
        /// The result is nullable, so a day without a direction can give null.
        /// </summary>
        Guid? LastVisitorDirection(Guid visitorId, DateTime day);
    }
}
