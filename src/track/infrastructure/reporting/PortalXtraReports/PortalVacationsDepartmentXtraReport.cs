/*
 * Exposes XtraReports.EmployeesVacacionsDepartmentXtraReport as a sealed portal type. The
 * constructor passes the logic context straight through.
 */
using track.application.Interfaces;

namespace track.infrastructure.reporting.PortalXtraReports
{
    public sealed class PortalVacationsDepartmentXtraReport : XtraReports.EmployeesVacacionsDepartmentXtraReport
    {
        public PortalVacationsDepartmentXtraReport(ILogicContext logic)
            : base(logic)
        {
        }
    }
}
