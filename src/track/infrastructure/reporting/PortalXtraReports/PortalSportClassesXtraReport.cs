/*
 * A sealed portal wrapper around XtraReports.SportReportClassesXtraReport. Its constructor only
 * forwards the logic context to the base.
 */
using track.application.Interfaces;

namespace track.infrastructure.reporting.PortalXtraReports
{
    public sealed class PortalSportClassesXtraReport : XtraReports.SportReportClassesXtraReport
    {
        public PortalSportClassesXtraReport(ILogicContext logic)
            : base(logic)
        {
        }
    }
}
