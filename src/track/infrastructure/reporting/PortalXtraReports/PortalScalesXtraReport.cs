/*
 * A sealed portal-side subclass of XtraReports.EmployeesScalesXtraReport that only passes the
 * logic context to its base.
 */
using track.application.Interfaces;

namespace track.infrastructure.reporting.PortalXtraReports
{
    public sealed class PortalScalesXtraReport : XtraReports.EmployeesScalesXtraReport
    {
        public PortalScalesXtraReport(ILogicContext logic)
            : base(logic)
        {
        }
    }
}
