/*
 * A sealed portal wrapper for XtraReports.XtraReportVacationsOverallWithDepartment. It adds no
 * members and forwards the logic context unchanged to the base constructor.
 */
using track.application.Interfaces;

namespace track.infrastructure.reporting.PortalXtraReports
{
    public sealed class PortalVacationsOverallWithDepartmentXtraReport : XtraReports.XtraReportVacationsOverallWithDepartment
    {
        public PortalVacationsOverallWithDepartmentXtraReport(ILogicContext logic)
            : base(logic)
        {
        }
    }
}
