/*
 * Exposes XtraReports.EmployeesWeekSchedulesXtraReport as a sealed portal report type. The
 * constructor only forwards the logic context to it.
 */
using track.application.Interfaces;

namespace track.infrastructure.reporting.PortalXtraReports
{
    public sealed class PortalWeeklySummaryXtraReport : XtraReports.EmployeesWeekSchedulesXtraReport
    {
        public PortalWeeklySummaryXtraReport(ILogicContext logic)
            : base(logic)
        {
        }
    }
}
