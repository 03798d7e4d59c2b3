using track.application.Interfaces;
using track.infrastructure.reporting.PortalXtraReports;

namespace track.infrastructure.reporting.XtraReports
{
    public class EmployeesScalesXtraReport : PortalXtraReportBase
    {
        public EmployeesScalesXtraReport(ILogicContext logic)
            : base(logic)
        {
            // The override layout path is null until PortalReportLayout.ContentRoot has been
            // assigned.
            TryApplyPortalLayout(PortalReportLayout.Override(nameof(EmployeesScalesXtraReport)), PortalReportLayout.File(ResolveReportingAssemblyDefaultsDirectory(), nameof(EmployeesScalesXtraReport)));
        }
    }
}
