using track.application.Interfaces;
using track.infrastructure.reporting.PortalXtraReports;

namespace track.infrastructure.reporting.XtraReports
{
    public class XtraReportTaskManagementMovements : PortalXtraReportBase
    {
        public XtraReportTaskManagementMovements(ILogicContext logic)
            : base(logic)
        {
            // Layout files are found by class name, override first, then the reporting defaults
            // file.
            TryApplyPortalLayout(PortalReportLayout.Override(nameof(XtraReportTaskManagementMovements)), PortalReportLayout.File(ResolveReportingAssemblyDefaultsDirectory(), nameof(XtraReportTaskManagementMovements)));
        }
    }
}
