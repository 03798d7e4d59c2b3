using track.application.Interfaces;
using track.infrastructure.reporting.PortalXtraReports;

namespace track.infrastructure.reporting.XtraReports
{
    public class XtraReportTaskManagementDaySheet : PortalXtraReportBase
    {
        public XtraReportTaskManagementDaySheet(ILogicContext logic)
            : base(logic)
        {
            // Both layout paths use nameof, so the .repx files must match the class name.
            TryApplyPortalLayout(PortalReportLayout.Override(nameof(XtraReportTaskManagementDaySheet)), PortalReportLayout.File(ResolveReportingAssemblyDefaultsDirectory(), nameof(XtraReportTaskManagementDaySheet)));
        }
    }
}
