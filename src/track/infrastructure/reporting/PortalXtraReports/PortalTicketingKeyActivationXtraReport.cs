/*
 * Exposes XtraReports.DeviceTicketsIncidentsReport as a sealed portal report type. The constructor
 * forwards the logic context to the base.
 */
using track.application.Interfaces;

namespace track.infrastructure.reporting.PortalXtraReports
{
    public sealed class PortalTicketingKeyActivationXtraReport : XtraReports.DeviceTicketsIncidentsReport
    {
        public PortalTicketingKeyActivationXtraReport(ILogicContext logic)
            : base(logic)
        {
        }
    }
}
