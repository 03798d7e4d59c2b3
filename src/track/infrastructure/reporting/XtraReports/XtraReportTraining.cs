using track.application.Interfaces;
using track.infrastructure.reporting.PortalXtraReports;

namespace track.infrastructure.reporting.XtraReports
{
    public class XtraReportTraining : PortalXtraReportBase
    {
        public XtraReportTraining(ILogicContext logic)
            : base(logic)
        {
            // Layout files follow the class name; the override is passed before the defaults.
            TryApplyPortalLayout(PortalReportLayout.Override(nameof(XtraReportTraining)), PortalReportLayout.File(ResolveReportingAssemblyDefaultsDirectory(), nameof(XtraReportTraining)));
        }
    }
}
