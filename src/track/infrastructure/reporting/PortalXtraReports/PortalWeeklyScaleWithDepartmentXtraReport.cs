/*
 * Exposes XtraReports.EmployeesSchedulesWithDepartmentXtraReport as a sealed portal report type.
 * The constructor passes the logic context to the base unchanged.
 */
using track.application.Interfaces;

namespace track.infrastructure.reporting.PortalXtraReports
{
    public sealed class PortalWeeklyScaleWithDepartmentXtraReport : XtraReports.EmployeesSchedulesWithDepartmentXtraReport
    {
        public PortalWeeklyScaleWithDepartmentXtraReport(ILogicContext logic)
            : base(logic)
        {
        }
    }
}
