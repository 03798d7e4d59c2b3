/*
 * A sealed portal wrapper for XtraReports.XtraReportTaskManagementDaySheet. It adds no members and
 * only forwards the logic context.
 */
using track.application.Interfaces;

namespace track.infrastructure.reporting.PortalXtraReports
{
    public sealed class PortalTaskManagementDaySheetXtraReport : XtraReports.XtraReportTaskManagementDaySheet
    {
        public PortalTaskManagementDaySheetXtraReport(ILogicContext logic)
            : base(logic)
        {
        }
    }
}
