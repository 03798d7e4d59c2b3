using track.application.Interfaces;
using track.infrastructure.reporting.PortalXtraReports;

namespace track.infrastructure.reporting.XtraReports
{
    public class EmployeesWorkHoursXtraReport : PortalXtraReportBase
    {
        public EmployeesWorkHoursXtraReport(ILogicContext logic)
            : base(logic)
        {
            // Layout files are looked up by class name, so a class rename needs matching .repx
            // files.
            TryApplyPortalLayout(PortalReportLayout.Override(nameof(EmployeesWorkHoursXtraReport)), PortalReportLayout.File(ResolveReportingAssemblyDefaultsDirectory(), nameof(EmployeesWorkHoursXtraReport)));
        }
    }
}
