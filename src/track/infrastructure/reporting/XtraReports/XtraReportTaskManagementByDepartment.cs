using track.application.Interfaces;
using track.infrastructure.reporting.PortalXtraReports;

namespace track.infrastructure.reporting.XtraReports
{
    public class XtraReportTaskManagementByDepartment : PortalXtraReportBase
    {
        public XtraReportTaskManagementByDepartment(ILogicContext logic)
            : base(logic)
        {
            // The override path comes first and is null while ContentRoot is unset.
            TryApplyPortalLayout(PortalReportLayout.Override(nameof(XtraReportTaskManagementByDepartment)), PortalReportLayout.File(ResolveReportingAssemblyDefaultsDirectory(), nameof(XtraReportTaskManagementByDepartment)));
        }
    }
}
