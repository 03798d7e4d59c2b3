using track.application.Interfaces;
using track.infrastructure.reporting.PortalXtraReports;

namespace track.infrastructure.reporting.XtraReports
{
    public class DeviceTicketsIncidentsReport : PortalXtraReportBase
    {
        public DeviceTicketsIncidentsReport(ILogicContext logic)
            : base(logic)
        {
            // Both layout paths come from the class name, so renaming the class also means
            // renaming its .repx files.
            TryApplyPortalLayout(PortalReportLayout.Override(nameof(DeviceTicketsIncidentsReport)), PortalReportLayout.File(ResolveReportingAssemblyDefaultsDirectory(), nameof(DeviceTicketsIncidentsReport)));
        }
    }
}
