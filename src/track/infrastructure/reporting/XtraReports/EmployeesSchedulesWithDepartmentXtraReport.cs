using track.application.Interfaces;
using track.infrastructure.reporting.PortalXtraReports;

namespace track.infrastructure.reporting.XtraReports
{
    public class EmployeesSchedulesWithDepartmentXtraReport : PortalXtraReportBase
    {
        public EmployeesSchedulesWithDepartmentXtraReport(ILogicContext logic)
            : base(logic)
        {
            // Layouts are found by class name; the content-root override is passed before the
            // defaults file.
            TryApplyPortalLayout(PortalReportLayout.Override(nameof(EmployeesSchedulesWithDepartmentXtraReport)), PortalReportLayout.File(ResolveReportingAssemblyDefaultsDirectory(), nameof(EmployeesSchedulesWithDepartmentXtraReport)));
        }
    }
}
