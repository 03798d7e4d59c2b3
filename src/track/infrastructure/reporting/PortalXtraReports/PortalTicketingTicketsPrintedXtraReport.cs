/*
 * Exposes XtraReports.DeviceTicketsReport as a sealed portal report type. The constructor does
 * nothing beyond forwarding the logic context.
 */
using track.application.Interfaces;

namespace track.infrastructure.reporting.PortalXtraReports
{
    public sealed class PortalTicketingTicketsPrintedXtraReport : XtraReports.DeviceTicketsReport
    {
        public PortalTicketingTicketsPrintedXtraReport(ILogicContext logic)
            : base(logic)
        {
        }
    }
}
