/*
 * A sealed portal wrapper for XtraReports.EmployeesYearSchedulesXtraReport that only passes the
 * logic context to its base.
 */
using track.application.Interfaces;

namespace track.infrastructure.reporting.PortalXtraReports
{
    public sealed class PortalYearlyScaleXtraReport : XtraReports.EmployeesYearSchedulesXtraReport
    {
        public PortalYearlyScaleXtraReport(ILogicContext logic)
            : base(logic)
        {
        }
    }
}
