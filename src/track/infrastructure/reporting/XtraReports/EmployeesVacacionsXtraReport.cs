using track.application.Interfaces;
using track.infrastructure.reporting.PortalXtraReports;

namespace track.infrastructure.reporting.XtraReports
{
    public class EmployeesVacacionsXtraReport : PortalXtraReportBase
    {
        public EmployeesVacacionsXtraReport(ILogicContext logic)
            : base(logic)
        {
            // The content-root override comes first; the reporting defaults file is passed second.
            TryApplyPortalLayout(PortalReportLayout.Override(nameof(EmployeesVacacionsXtraReport)), PortalReportLayout.File(ResolveReportingAssemblyDefaultsDirectory(), nameof(EmployeesVacacionsXtraReport)));
        }
    }
}
