using track.application.Interfaces;
using track.infrastructure.reporting.PortalXtraReports;

namespace track.infrastructure.reporting.XtraReports
{
    public class SportReportClassesClientsXtraReport : PortalXtraReportBase
    {
        public SportReportClassesClientsXtraReport(ILogicContext logic)
            : base(logic)
        {
            // Both .repx paths use the class name, so a rename also needs renamed layout files.
            TryApplyPortalLayout(PortalReportLayout.Override(nameof(SportReportClassesClientsXtraReport)), PortalReportLayout.File(ResolveReportingAssemblyDefaultsDirectory(), nameof(SportReportClassesClientsXtraReport)));
        }
    }
}
