using track.application.Interfaces;
using track.infrastructure.reporting.PortalXtraReports;

namespace track.infrastructure.reporting.XtraReports
{
    public class SportReportCountAccessHour : PortalXtraReportBase
    {
        public SportReportCountAccessHour(ILogicContext logic)
            : base(logic)
        {
            // Layout files are found by this class name through nameof, override first, defaults
            // second.
            TryApplyPortalLayout(PortalReportLayout.Override(nameof(SportReportCountAccessHour)), PortalReportLayout.File(ResolveReportingAssemblyDefaultsDirectory(), nameof(SportReportCountAccessHour)));
        }
    }
}
