/*
 * A sealed portal wrapper for XtraReports.EmployeesSchedulesXtraReport. Its constructor does
 * nothing but forward the logic context.
 */
using track.application.Interfaces;

namespace track.infrastructure.reporting.PortalXtraReports
{
    public sealed class PortalWeeklyScaleXtraReport : XtraReports.EmployeesSchedulesXtraReport
    {
        public PortalWeeklyScaleXtraReport(ILogicContext logic)
            : base(logic)
        {
        }
    }
}
