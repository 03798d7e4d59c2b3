using track.application.Interfaces;
using track.infrastructure.reporting.PortalXtraReports;

namespace track.infrastructure.reporting.XtraReports
{
    public class EmplOutServiceXtraReport : PortalXtraReportBase
    {
        public EmplOutServiceXtraReport(ILogicContext logic)
            : base(logic)
        {
            // Both .repx paths use nameof, so the layout files must match the class name.
            TryApplyPortalLayout(PortalReportLayout.Override(nameof(EmplOutServiceXtraReport)), PortalReportLayout.File(ResolveReportingAssemblyDefaultsDirectory(), nameof(EmplOutServiceXtraReport)));
        }
    }
}
