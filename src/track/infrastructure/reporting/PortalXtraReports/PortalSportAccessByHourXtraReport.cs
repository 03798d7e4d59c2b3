/*
 * Exposes XtraReports.SportReportCountAccessHour as a sealed portal type and passes the logic
 * context straight to the base constructor.
 */
using track.application.Interfaces;

namespace track.infrastructure.reporting.PortalXtraReports
{
    public sealed class PortalSportAccessByHourXtraReport : XtraReports.SportReportCountAccessHour
    {
        public PortalSportAccessByHourXtraReport(ILogicContext logic)
            : base(logic)
        {
        }
    }
}
