/*
 * A sealed portal subclass of XtraReports.EmplOutServiceXtraReport, the same base used by the
 * no-schedule report. It only forwards the logic context.
 */
using track.application.Interfaces;

namespace track.infrastructure.reporting.PortalXtraReports
{
    public sealed class PortalTaskManagementHoursByEmployeesXtraReport : XtraReports.EmplOutServiceXtraReport
    {
        public PortalTaskManagementHoursByEmployeesXtraReport(ILogicContext logic)
            : base(logic)
        {
        }
    }
}
