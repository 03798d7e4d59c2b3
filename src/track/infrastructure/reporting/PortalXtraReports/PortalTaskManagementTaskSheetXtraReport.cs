/*
 * A sealed portal subclass of XtraReports.XtraReportTaskManagementTaskSheet. It adds no members
 * and passes the logic context straight to its base.
 */
using track.application.Interfaces;

namespace track.infrastructure.reporting.PortalXtraReports
{
    public sealed class PortalTaskManagementTaskSheetXtraReport : XtraReports.XtraReportTaskManagementTaskSheet
    {
        public PortalTaskManagementTaskSheetXtraReport(ILogicContext logic)
            : base(logic)
        {
        }
    }
}
