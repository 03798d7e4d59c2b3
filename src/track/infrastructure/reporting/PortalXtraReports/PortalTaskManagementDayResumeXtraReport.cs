/*
 * Exposes XtraReports.XtraReportReportTaskManagementDayResume as a sealed portal type. The
 * constructor forwards the logic context to the base unchanged.
 */
using track.application.Interfaces;

namespace track.infrastructure.reporting.PortalXtraReports
{
    public sealed class PortalTaskManagementDayResumeXtraReport : XtraReports.XtraReportReportTaskManagementDayResume
    {
        public PortalTaskManagementDayResumeXtraReport(ILogicContext logic)
            : base(logic)
        {
        }
    }
}
