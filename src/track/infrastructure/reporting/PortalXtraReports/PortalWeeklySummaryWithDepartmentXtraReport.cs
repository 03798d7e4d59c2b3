/*
 * A sealed portal subclass of XtraReports.EmployeesWeekSchedulesWithDepartmentXtraReport. It adds
 * no members and passes the logic context straight to the base constructor.
 */
using track.application.Interfaces;

namespace track.infrastructure.reporting.PortalXtraReports
{
    public sealed class PortalWeeklySummaryWithDepartmentXtraReport : XtraReports.EmployeesWeekSchedulesWithDepartmentXtraReport
    {
        public PortalWeeklySummaryWithDepartmentXtraReport(ILogicContext logic)
            : base(logic)
        {
        }
    }
}
