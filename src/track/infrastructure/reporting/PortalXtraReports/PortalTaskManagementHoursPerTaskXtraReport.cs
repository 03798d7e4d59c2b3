/*
 * A sealed portal wrapper for XtraReports.EmplOutServiceTasksXtraReport. Its constructor passes
 * both the logic context and the text argument unchanged to the base.
 */
using track.application.Interfaces;

namespace track.infrastructure.reporting.PortalXtraReports
{
    public sealed class PortalTaskManagementHoursPerTaskXtraReport : XtraReports.EmplOutServiceTasksXtraReport
    {
        public PortalTaskManagementHoursPerTaskXtraReport(ILogicContext logic, string text)
            : base(logic, text)
        {
        }
    }
}
