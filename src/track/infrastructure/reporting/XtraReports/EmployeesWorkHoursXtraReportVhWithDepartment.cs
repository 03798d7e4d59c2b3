using track.application.Interfaces;
using track.infrastructure.reporting.PortalXtraReports;

namespace track.infrastructure.reporting.XtraReports
{
    public class EmployeesWorkHoursXtraReportVhWithDepartment : PortalXtraReportBase
    {
        public EmployeesWorkHoursXtraReportVhWithDepartment(ILogicContext logic)
            : base(logic)
        {
            // Layout files are named after this class, so renaming it means renaming both .repx
            // files as well.
            TryApplyPortalLayout(PortalReportLayout.Override(nameof(EmployeesWorkHoursXtraReportVhWithDepartment)), PortalReportLayout.File(ResolveReportingAssemblyDefaultsDirectory(), nameof(EmployeesWorkHoursXtraReportVhWithDepartment)));
        }
    }
}
