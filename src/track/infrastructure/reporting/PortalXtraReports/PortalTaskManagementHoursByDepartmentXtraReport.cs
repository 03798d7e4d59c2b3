/*
 * Exposes XtraReports.XtraReportTaskManagementByDepartment as a sealed portal report type. The
 * logic context is passed straight to the base constructor.
 */
using track.application.Interfaces;

namespace track.infrastructure.reporting.PortalXtraReports
{
    public sealed class PortalTaskManagementHoursByDepartmentXtraReport : XtraReports.XtraReportTaskManagementByDepartment
    {
        public PortalTaskManagementHoursByDepartmentXtraReport(ILogicContext logic)
            : base(logic)
        {
        }
    }
}
