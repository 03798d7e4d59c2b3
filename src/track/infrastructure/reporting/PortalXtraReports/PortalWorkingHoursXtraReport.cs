/*
 * A sealed portal subclass of XtraReports.EmployeesWorkHoursXtraReportVh whose constructor only
 * forwards the logic context.
 */
using track.application.Interfaces;

namespace track.infrastructure.reporting.PortalXtraReports
{
    public sealed class PortalWorkingHoursXtraReport : XtraReports.EmployeesWorkHoursXtraReportVh
    {
        public PortalWorkingHoursXtraReport(ILogicContext logic)
            : base(logic)
        {
        }
    }
}
