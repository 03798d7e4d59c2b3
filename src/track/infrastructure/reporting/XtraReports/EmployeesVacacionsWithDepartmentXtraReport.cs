using track.application.Interfaces;
using track.infrastructure.reporting.PortalXtraReports;

namespace track.infrastructure.reporting.XtraReports
{
    public class EmployeesVacacionsWithDepartmentXtraReport : PortalXtraReportBase
    {
        public EmployeesVacacionsWithDepartmentXtraReport(ILogicContext logic)
            : base(logic)
        {
            // Both .repx paths use the class name, so a rename must also rename both layout files.
            TryApplyPortalLayout(PortalReportLayout.Override(nameof(EmployeesVacacionsWithDepartmentXtraReport)), PortalReportLayout.File(ResolveReportingAssemblyDefaultsDirectory(), nameof(EmployeesVacacionsWithDepartmentXtraReport)));
        }
    }
}
