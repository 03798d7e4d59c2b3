using track.application.Interfaces;
using track.infrastructure.reporting.PortalXtraReports;

namespace track.infrastructure.reporting.XtraReports
{
    public class EmployeesWorkHoursXtraReportVh : PortalXtraReportBase
    {
        public EmployeesWorkHoursXtraReportVh(ILogicContext logic)
            : base(logic)
        {
            // Both .repx paths use this class name; the override is passed before the defaults
            // file.
            TryApplyPortalLayout(PortalReportLayout.Override(nameof(EmployeesWorkHoursXtraReportVh)), PortalReportLayout.File(ResolveReportingAssemblyDefaultsDirectory(), nameof(EmployeesWorkHoursXtraReportVh)));
        }
    }
}
