/*
 * Exposes XtraReports.EmployeesVacacionsResumeXtraReport as a sealed portal type. Its constructor
 * forwards the logic context to the base.
 */
using track.application.Interfaces;

namespace track.infrastructure.reporting.PortalXtraReports
{
    public sealed class PortalVacationsResumeXtraReport : XtraReports.EmployeesVacacionsResumeXtraReport
    {
        public PortalVacationsResumeXtraReport(ILogicContext logic)
            : base(logic)
        {
        }
    }
}
