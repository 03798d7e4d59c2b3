using track.application.Interfaces;
using track.infrastructure.reporting.PortalXtraReports;

namespace track.infrastructure.reporting.XtraReports
{
    public class EmployeesVacacionsDepartmentXtraReport : PortalXtraReportBase
    {
        public EmployeesVacacionsDepartmentXtraReport(ILogicContext logic)
            : base(logic)
        {
            // The override path is first and null while ContentRoot is unset; the defaults path is
            // second.
            TryApplyPortalLayout(PortalReportLayout.Override(nameof(EmployeesVacacionsDepartmentXtraReport)), PortalReportLayout.File(ResolveReportingAssemblyDefaultsDirectory(), nameof(EmployeesVacacionsDepartmentXtraReport)));
        }
    }
}
