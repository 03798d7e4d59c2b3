using track.application.Interfaces;
using track.infrastructure.reporting.PortalXtraReports;

namespace track.infrastructure.reporting.XtraReports
{
    public class XtraReportTimesheet : PortalXtraReportBase
    {
        public XtraReportTimesheet(ILogicContext logic)
            : base(logic)
        {
            // Both .repx paths use the class name, so a rename needs matching files.
            TryApplyPortalLayout(PortalReportLayout.Override(nameof(XtraReportTimesheet)), PortalReportLayout.File(ResolveReportingAssemblyDefaultsDirectory(), nameof(XtraReportTimesheet)));
        }
    }
}
