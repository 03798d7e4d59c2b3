using track.application.Interfaces;
using track.infrastructure.reporting.PortalXtraReports;

namespace track.infrastructure.reporting.XtraReports
{
    public class EmployeesWeekSchedulesXtraReport : PortalXtraReportBase
    {
        public EmployeesWeekSchedulesXtraReport(ILogicContext logic)
            : base(logic)
        {
            // Both layout paths come from nameof, so the .repx names must follow the class name.
            TryApplyPortalLayout(PortalReportLayout.Override(nameof(EmployeesWeekSchedulesXtraReport)), PortalReportLayout.File(ResolveReportingAssemblyDefaultsDirectory(), nameof(EmployeesWeekSchedulesXtraReport)));
        }
    }
}
