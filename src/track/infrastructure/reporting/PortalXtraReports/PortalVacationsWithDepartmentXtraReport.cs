/*
 * A sealed portal wrapper for XtraReports.EmployeesVacacionsWithDepartmentXtraReport. Its
 * constructor passes the logic context straight to the base constructor.
 */
using track.application.Interfaces;

namespace track.infrastructure.reporting.PortalXtraReports
{
    public sealed class PortalVacationsWithDepartmentXtraReport : XtraReports.EmployeesVacacionsWithDepartmentXtraReport
    {
        public PortalVacationsWithDepartmentXtraReport(ILogicContext logic)
            : base(logic)
        {
        }
    }
}
