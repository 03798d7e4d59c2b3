using track.application.Interfaces;
using track.infrastructure.reporting.PortalXtraReports;

namespace track.infrastructure.reporting.XtraReports
{
    public class EmployeesWeekSchedulesWithDepartmentXtraReport : PortalXtraReportBase
    {
        public EmployeesWeekSchedulesWithDepartmentXtraReport(ILogicContext logic)
            : base(logic)
        {
            // Layout files are found by class name; the override path is null until ContentRoot is
            // set.
            TryApplyPortalLayout(PortalReportLayout.Override(nameof(EmployeesWeekSchedulesWithDepartmentXtraReport)), PortalReportLayout.File(ResolveReportingAssemblyDefaultsDirectory(), nameof(EmployeesWeekSchedulesWithDepartmentXtraReport)));
        }
    }
}
