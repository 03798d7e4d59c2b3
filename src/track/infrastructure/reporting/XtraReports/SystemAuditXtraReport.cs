using System.Data;
using track.application.Interfaces;
using track.infrastructure.reporting.PortalXtraReports;

namespace track.infrastructure.reporting.XtraReports
{
    public class SystemAuditXtraReport : PortalXtraReportBase
    {
        public SystemAuditXtraReport(ILogicContext logic)
            : base(logic)
        {
            TryApplyPortalLayout(PortalReportLayout.Override(nameof(SystemAuditXtraReport)), PortalReportLayout.File(ResolveReportingAssemblyDefaultsDirectory(), nameof(SystemAuditXtraReport)));
        }

        /// <summary>
        /// The audit rows become the data source and the period's label a text of the report.
        /// brandConfig is taken as given; the stand-in renderer draws no brand.
        /// </summary>
        protected void addReportData(DataTable reportData, string dateRangeLabel, bool brandConfig)
        {
            DataSource = reportData;
            Texts.Add(dateRangeLabel);
        }
    }
}
