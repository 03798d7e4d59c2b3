using track.application.Interfaces;
using track.infrastructure.reporting.PortalXtraReports;

namespace track.infrastructure.reporting.XtraReports
{
    public class SportReportClassesXtraReport : PortalXtraReportBase
    {
        public SportReportClassesXtraReport(ILogicContext logic)
            : base(logic)
        {
            // The override path is first and null until ContentRoot is set; the defaults file
            // follows.
            TryApplyPortalLayout(PortalReportLayout.Override(nameof(SportReportClassesXtraReport)), PortalReportLayout.File(ResolveReportingAssemblyDefaultsDirectory(), nameof(SportReportClassesXtraReport)));
        }
    }
}
