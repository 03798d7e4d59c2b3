/*
 * A sealed portal subclass of XtraReports.EmployeesVacacionsResumeWithDepartmentXtraReport. It
 * adds no members and passes the logic context unchanged to the base.
 */
using track.application.Interfaces;

namespace track.infrastructure.reporting.PortalXtraReports
{
    public sealed class PortalVacationsResumeWithDepartmentXtraReport : XtraReports.EmployeesVacacionsResumeWithDepartmentXtraReport
    {
        public PortalVacationsResumeWithDepartmentXtraReport(ILogicContext logic)
            : base(logic)
        {
        }
    }
}
