using track.application.Interfaces;
using track.infrastructure.reporting.PortalXtraReports;

namespace track.infrastructure.reporting.XtraReports
{
    public class EmployeesWorkHoursWithDepartmentXtraReport : PortalXtraReportBase
    {
        public EmployeesWorkHoursWithDepartmentXtraReport(ILogicContext logic)
            : base(logic)
        {
            // The override path is first and null until ContentRoot is set; the defaults path
            // follows.
            TryApplyPortalLayout(PortalReportLayout.Override(nameof(EmployeesWorkHoursWithDepartmentXtraReport)), PortalReportLayout.File(ResolveReportingAssemblyDefaultsDirectory(), nameof(EmployeesWorkHoursWithDepartmentXtraReport)));
        }
    }
}
