/*
 * Exposes XtraReports.SportReportClassesClientsXtraReport as a sealed portal report type. The
 * logic context is passed unchanged to the base constructor.
 */
using track.application.Interfaces;

namespace track.infrastructure.reporting.PortalXtraReports
{
    public sealed class PortalSportClientsInClassesXtraReport : XtraReports.SportReportClassesClientsXtraReport
    {
        public PortalSportClientsInClassesXtraReport(ILogicContext logic)
            : base(logic)
        {
        }
    }
}
