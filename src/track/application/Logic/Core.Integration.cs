using System;
using track.domain.Entities;

namespace track.application.Logic
{
    public partial class Core
    {
        /// <summary>
        /// The hours of each of the employee's extra-hour entries kept out of the ERP exports: the
        /// MinExtraHoursToExport parameter, the same for every employee.
        /// </summary>
        public decimal GetMinExtraHoursToExport(EmployeeDto employee)
        {
            return _logic.Parameters.ParametersDto.MinExtraHoursToExport;
        }

        /// <summary>The code of the extra-hour type, or null when there is no such type.</summary>
        public string GetCodeFromTypeExtraHours(Guid idTypeExtraHours)
        {
            return _logic.CrudService.Get<TypeExtraHourDto>(idTypeExtraHours)?.Code;
        }

        /// <summary>
        /// Writes an AuditLog row of the audit type (its name as the operation type) for the user's
        /// employee: the action, the old and new values and the page, from the application app.
        /// </summary>
        public bool addSystemAudit(Guid idSystemAuditType, string action, string oldValues, string newValues, string pageName, Guid idUser, string app)
        {
            var audit = new AuditLogDto
            {
                IdEmployees = _logic.CrudService.Get<UserDto>(idUser)?.IdEmployees ?? Guid.Empty,
                App = app,
                RecordId = idUser,
                TableName = "Users",
                Action = action,
                ActionDate = DateTime.Now,
                OldValues = oldValues,
                NewValues = newValues,
                OperationType = _logic.CrudService.Get<SystemAuditTypeDto>(idSystemAuditType)?.Name ?? idSystemAuditType.ToString(),
                OperationResult = "OK",
                PageName = pageName
            };
            return _logic.CrudService.Add(audit);
        }
    }
}
