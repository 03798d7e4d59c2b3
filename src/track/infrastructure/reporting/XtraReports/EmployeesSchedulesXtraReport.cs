using track.application.Interfaces;
using track.infrastructure.reporting.PortalXtraReports;

namespace track.infrastructure.reporting.XtraReports
{
    public class EmployeesSchedulesXtraReport : PortalXtraReportBase
    {
        public EmployeesSchedulesXtraReport(ILogicContext logic)
            : base(logic)
        {
            // Both .repx paths come from nameof, so a class rename needs matching layout file
            // names.
            TryApplyPortalLayout(PortalReportLayout.Override(nameof(EmployeesSchedulesXtraReport)), PortalReportLayout.File(ResolveReportingAssemblyDefaultsDirectory(), nameof(EmployeesSchedulesXtraReport)));
        }
    }
}
