/*
 * A sealed portal wrapper for XtraReports.EmployeesWorkHoursWithDepartmentXtraReport. Its
 * constructor passes the logic context unchanged to the base.
 */
using track.application.Interfaces;

namespace track.infrastructure.reporting.PortalXtraReports
{
    public sealed class PortalWorkingDaysWithDepartmentXtraReport : XtraReports.EmployeesWorkHoursWithDepartmentXtraReport
    {
        public PortalWorkingDaysWithDepartmentXtraReport(ILogicContext logic)
            : base(logic)
        {
        }
    }
}
