using track.application.Interfaces;
using track.infrastructure.reporting.PortalXtraReports;

namespace track.infrastructure.reporting.XtraReports
{
    public class EmployeesVacacionsResumeXtraReport : PortalXtraReportBase
    {
        public EmployeesVacacionsResumeXtraReport(ILogicContext logic)
            : base(logic)
        {
            // The override path is passed first and is null until ContentRoot is set.
            TryApplyPortalLayout(PortalReportLayout.Override(nameof(EmployeesVacacionsResumeXtraReport)), PortalReportLayout.File(ResolveReportingAssemblyDefaultsDirectory(), nameof(EmployeesVacacionsResumeXtraReport)));
        }
    }
}
