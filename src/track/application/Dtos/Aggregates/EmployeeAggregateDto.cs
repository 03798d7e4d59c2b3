using System;
using track.domain.Entities;

namespace track.application.Dtos.Aggregates
{
    /// <summary>An employee with its department and city.</summary>
    public class EmployeeAggregateDto
    {
        public EmployeeDto Employee { get; set; }

        public DepartmentDto Department { get; set; }

        public CityDto City { get; set; }

        /// <summary>
        /// Reads Guid.Empty when no employee is set, instead of throwing on a null Employee.
        /// </summary>
        public Guid IdEmployees => Employee?.IdEmployees ?? Guid.Empty;
    }
}
