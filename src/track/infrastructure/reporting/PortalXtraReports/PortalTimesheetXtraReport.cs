/*
 * A sealed portal subclass of XtraReports.XtraReportTimesheet that only forwards the logic context
 * to its base.
 */
using track.application.Interfaces;

namespace track.infrastructure.reporting.PortalXtraReports
{
    public sealed class PortalTimesheetXtraReport : XtraReports.XtraReportTimesheet
    {
        public PortalTimesheetXtraReport(ILogicContext logic)
            : base(logic)
        {
        }
    }
}
