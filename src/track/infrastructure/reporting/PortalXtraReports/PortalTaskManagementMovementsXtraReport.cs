/*
 * Exposes XtraReports.XtraReportTaskManagementMovements as a sealed portal report type. The
 * constructor forwards only the logic context to the base.
 */
using track.application.Interfaces;

namespace track.infrastructure.reporting.PortalXtraReports
{
    public sealed class PortalTaskManagementMovementsXtraReport : XtraReports.XtraReportTaskManagementMovements
    {
        public PortalTaskManagementMovementsXtraReport(ILogicContext logic)
            : base(logic)
        {
        }
    }
}
