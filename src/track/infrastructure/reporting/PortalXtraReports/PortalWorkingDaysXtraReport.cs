/*
 * A sealed portal subclass of XtraReports.EmployeesWorkHoursXtraReport that only forwards the
 * logic context to its base.
 */
using track.application.Interfaces;

namespace track.infrastructure.reporting.PortalXtraReports
{
    public sealed class PortalWorkingDaysXtraReport : XtraReports.EmployeesWorkHoursXtraReport
    {
        public PortalWorkingDaysXtraReport(ILogicContext logic)
            : base(logic)
        {
        }
    }
}
