using track.application.Interfaces;
using track.infrastructure.reporting.PortalXtraReports;

namespace track.infrastructure.reporting.XtraReports
{
    public class EmployeesYearSchedulesXtraReport : PortalXtraReportBase
    {
        public EmployeesYearSchedulesXtraReport(ILogicContext logic)
            : base(logic)
        {
            // The override path stays null until ContentRoot is set; the defaults file is the
            // second path.
            TryApplyPortalLayout(PortalReportLayout.Override(nameof(EmployeesYearSchedulesXtraReport)), PortalReportLayout.File(ResolveReportingAssemblyDefaultsDirectory(), nameof(EmployeesYearSchedulesXtraReport)));
        }
    }
}
