/*
 * A sealed portal subclass of XtraReports.SystemAuditXtraReport. It forwards the logic context to
 * its base and adds a public AddReportData that passes its three arguments, in the same order, to
 * the base addReportData.
 */
using System.Data;
using track.application.Interfaces;

namespace track.infrastructure.reporting.PortalXtraReports
{
    public sealed class PortalSystemAuditXtraReport : XtraReports.SystemAuditXtraReport
    {
        public PortalSystemAuditXtraReport(ILogicContext logic)
            : base(logic)
        {
        }

        public void AddReportData(DataTable reportData, string dateRangeLabel, bool brandConfig)
        {
            addReportData(reportData, dateRangeLabel, brandConfig);
        }
    }
}
