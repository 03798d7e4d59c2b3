using track.application.Interfaces;
using track.infrastructure.reporting.PortalXtraReports;

namespace track.infrastructure.reporting.XtraReports
{
    public class XtraReportTaskManagementTaskSheet : PortalXtraReportBase
    {
        public XtraReportTaskManagementTaskSheet(ILogicContext logic)
            : base(logic)
        {
            // The override path stays null until ContentRoot is set; the defaults path is second.
            TryApplyPortalLayout(PortalReportLayout.Override(nameof(XtraReportTaskManagementTaskSheet)), PortalReportLayout.File(ResolveReportingAssemblyDefaultsDirectory(), nameof(XtraReportTaskManagementTaskSheet)));
        }
    }
}
