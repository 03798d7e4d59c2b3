/*
 * A sealed portal subclass of XtraReports.EmployeesVacacionsXtraReport that only forwards the
 * logic context to its base.
 */
using track.application.Interfaces;

namespace track.infrastructure.reporting.PortalXtraReports
{
    public sealed class PortalVacationsXtraReport : XtraReports.EmployeesVacacionsXtraReport
    {
        public PortalVacationsXtraReport(ILogicContext logic)
            : base(logic)
        {
        }
    }
}
