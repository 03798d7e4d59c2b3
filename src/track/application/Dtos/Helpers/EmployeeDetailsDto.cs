using System.Collections.Generic;
using System.Linq;
using track.application.Dtos.Aggregates;
using track.domain.Entities;

namespace track.application.Dtos.Helpers
{
    /// <summary>What the signed-in session sees: its lists, employee rows and trees.</summary>
    public class EmployeeDetailsDto
    {
        public List<DepartmentDto> DepartmentList { get; set; }

        public List<DeviceDto> DeviceList { get; set; }

        public List<ReasonDto> ReasonList { get; set; }

        public List<SectorDto> SectorList { get; set; }

        public List<ScaleServiceDto> ScaleServiceList { get; set; }

        public List<TaskManagementDto> TaskManagementList { get; set; }

        public List<CostCenterDto> CostCenterList { get; set; }

        /// <summary>The enabled schedules and profiles offered for choice.</summary>
        public List<ScheduleDto> ScheduleList { get; set; }

        public List<ProfileDto> ProfileList { get; set; }

        public List<EmployeeAggregateDto> EmployeeList { get; set; }

        /// <summary>The rows of the enabled employees, taken from EmployeeList when read.</summary>
        public List<EmployeeAggregateDto> EmployeeEnabledList => EmployeeList?.Where(row => row.Employee?.Enable == true).ToList();

        public List<TreeDto> TreeDepartmentsList { get; set; }

        public List<TreeDto> TreeDepartmentsEmployeesList { get; set; }

        /// <summary>The program's service user has the default role, which sees everything.</summary>
        public RoleDetailsDto Role { get; set; } = new RoleDetailsDto();
        /// <summary>The signed-in user (the program's service user) and its department.</summary>
        public UserDto User { get; set; }

        public DepartmentDto Department { get; set; }
    }
}
