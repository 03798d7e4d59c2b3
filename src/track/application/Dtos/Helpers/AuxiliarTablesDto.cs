using System.Collections.Generic;
using track.domain.Entities;

namespace track.application.Dtos.Helpers
{
    /// <summary>The session's reference lists, one list per entity type.</summary>
    public class AuxiliarTablesDto
    {
        /// <summary>
        /// No list has an initial value, so each stays null until filled and readers must allow for
        /// that.
        /// </summary>
        public List<DepartmentDto> Departments { get; set; }

        public List<CityDto> Cities { get; set; }

        public List<CostCenterDto> CostCenters { get; set; }

        /// <summary>
        /// Holds plain EmployeeDto rows, unlike the aggregate rows of
        /// EmployeeDetailsDto.EmployeeList.
        /// </summary>
        public List<EmployeeDto> Employees { get; set; }

        public List<SectorDto> Sectors { get; set; }

        public List<ScheduleDto> Schedules { get; set; }

        public List<ProfileDto> Profiles { get; set; }

        public List<DeviceDto> Devices { get; set; }

        public List<ReasonDto> Reasons { get; set; }

        public List<ScaleServiceDto> ScaleServices { get; set; }

        public List<TaskManagementDto> TaskManagements { get; set; }

        public List<TypeExtraHourDto> TypeExtraHours { get; set; }
    }
}
