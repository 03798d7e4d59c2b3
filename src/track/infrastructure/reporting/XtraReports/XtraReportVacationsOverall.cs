using track.application.Interfaces;
using track.infrastructure.reporting.PortalXtraReports;

namespace track.infrastructure.reporting.XtraReports
{
    public class XtraReportVacationsOverall : PortalXtraReportBase
    {
        public XtraReportVacationsOverall(ILogicContext logic)
            : base(logic)
        {
            // The override path is first and null until ContentRoot is set.
            TryApplyPortalLayout(PortalReportLayout.Override(nameof(XtraReportVacationsOverall)), PortalReportLayout.File(ResolveReportingAssemblyDefaultsDirectory(), nameof(XtraReportVacationsOverall)));
        }
    }
}
