using track.application.Interfaces;
using track.infrastructure.reporting.PortalXtraReports;

namespace track.infrastructure.reporting.XtraReports
{
    public class EmployeesVacacionsResumeWithDepartmentXtraReport : PortalXtraReportBase
    {
        public EmployeesVacacionsResumeWithDepartmentXtraReport(ILogicContext logic)
            : base(logic)
        {
            // Layout files are named after this class, so renaming it requires renaming both .repx
            // files too.
            TryApplyPortalLayout(PortalReportLayout.Override(nameof(EmployeesVacacionsResumeWithDepartmentXtraReport)), PortalReportLayout.File(ResolveReportingAssemblyDefaultsDirectory(), nameof(EmployeesVacacionsResumeWithDepartmentXtraReport)));
        }
    }
}
