using track.application.Interfaces;
using track.infrastructure.reporting.PortalXtraReports;

namespace track.infrastructure.reporting.XtraReports
{
    public class DeviceTicketsReport : PortalXtraReportBase
    {
        public DeviceTicketsReport(ILogicContext logic)
            : base(logic)
        {
            // The override path comes first and stays null until ContentRoot is set.
            TryApplyPortalLayout(PortalReportLayout.Override(nameof(DeviceTicketsReport)), PortalReportLayout.File(ResolveReportingAssemblyDefaultsDirectory(), nameof(DeviceTicketsReport)));
        }
    }
}
