using track.application.Interfaces;
using track.infrastructure.reporting.PortalXtraReports;

namespace track.infrastructure.reporting.XtraReports
{
    public class TicketsAccessReport : PortalXtraReportBase
    {
        public TicketsAccessReport(ILogicContext logic)
            : base(logic)
        {
            // Both .repx paths come from the class name; the override is null until ContentRoot is
            // set.
            TryApplyPortalLayout(PortalReportLayout.Override(nameof(TicketsAccessReport)), PortalReportLayout.File(ResolveReportingAssemblyDefaultsDirectory(), nameof(TicketsAccessReport)));
        }
    }
}
