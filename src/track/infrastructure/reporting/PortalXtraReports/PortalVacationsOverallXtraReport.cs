/*
 * Exposes XtraReports.XtraReportVacationsOverall as a sealed portal report type. The constructor
 * only forwards the logic context.
 */
using track.application.Interfaces;

namespace track.infrastructure.reporting.PortalXtraReports
{
    public sealed class PortalVacationsOverallXtraReport : XtraReports.XtraReportVacationsOverall
    {
        public PortalVacationsOverallXtraReport(ILogicContext logic)
            : base(logic)
        {
        }
    }
}
