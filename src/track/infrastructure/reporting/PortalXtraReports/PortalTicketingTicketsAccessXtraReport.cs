/*
 * A sealed portal wrapper for XtraReports.TicketsAccessReport. Its constructor passes the logic
 * context straight to the base constructor.
 */
using track.application.Interfaces;

namespace track.infrastructure.reporting.PortalXtraReports
{
    public sealed class PortalTicketingTicketsAccessXtraReport : XtraReports.TicketsAccessReport
    {
        public PortalTicketingTicketsAccessXtraReport(ILogicContext logic)
            : base(logic)
        {
        }
    }
}
