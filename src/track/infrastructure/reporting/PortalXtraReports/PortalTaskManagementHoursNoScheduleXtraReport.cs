/*
 * A sealed portal subclass of XtraReports.EmplOutServiceXtraReport, the same base as the
 * by-employees report. Its constructor only forwards the logic context.
 */
using track.application.Interfaces;

namespace track.infrastructure.reporting.PortalXtraReports
{
    public sealed class PortalTaskManagementHoursNoScheduleXtraReport : XtraReports.EmplOutServiceXtraReport
    {
        public PortalTaskManagementHoursNoScheduleXtraReport(ILogicContext logic)
            : base(logic)
        {
        }
    }
}
