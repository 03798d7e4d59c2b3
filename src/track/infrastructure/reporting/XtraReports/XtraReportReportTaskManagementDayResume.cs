using track.application.Interfaces;
using track.infrastructure.reporting.PortalXtraReports;

namespace track.infrastructure.reporting.XtraReports
{
    public class XtraReportReportTaskManagementDayResume : PortalXtraReportBase
    {
        public XtraReportReportTaskManagementDayResume(ILogicContext logic)
            : base(logic)
        {
            // Layout files are named after this class, so renaming it also means renaming both
            // .repx files.
            TryApplyPortalLayout(PortalReportLayout.Override(nameof(XtraReportReportTaskManagementDayResume)), PortalReportLayout.File(ResolveReportingAssemblyDefaultsDirectory(), nameof(XtraReportReportTaskManagementDayResume)));
        }
    }
}
