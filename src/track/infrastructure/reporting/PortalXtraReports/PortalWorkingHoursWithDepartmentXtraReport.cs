/*
 * Exposes XtraReports.EmployeesWorkHoursXtraReportVhWithDepartment as a sealed portal report type.
 * The constructor passes the logic context straight through.
 */
using track.application.Interfaces;

namespace track.infrastructure.reporting.PortalXtraReports
{
    public sealed class PortalWorkingHoursWithDepartmentXtraReport : XtraReports.EmployeesWorkHoursXtraReportVhWithDepartment
    {
        public PortalWorkingHoursWithDepartmentXtraReport(ILogicContext logic)
            : base(logic)
        {
        }
    }
}
