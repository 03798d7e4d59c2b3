/*
 * A sealed portal subclass of XtraReports.XtraReportTraining. Its constructor only passes the
 * logic context to the base.
 */
using track.application.Interfaces;

namespace track.infrastructure.reporting.PortalXtraReports
{
    public sealed class PortalTrainingXtraReport : XtraReports.XtraReportTraining
    {
        public PortalTrainingXtraReport(ILogicContext logic)
            : base(logic)
        {
        }
    }
}
