using track.application.Interfaces;
using track.infrastructure.reporting.PortalXtraReports;

namespace track.infrastructure.reporting.XtraReports
{
    public class XtraReportVacationsOverallWithDepartment : PortalXtraReportBase
    {
        public XtraReportVacationsOverallWithDepartment(ILogicContext logic)
            : base(logic)
        {
            // Both .repx paths come from nameof, so renaming the class requires renaming its
            // layout files.
            TryApplyPortalLayout(PortalReportLayout.Override(nameof(XtraReportVacationsOverallWithDepartment)), PortalReportLayout.File(ResolveReportingAssemblyDefaultsDirectory(), nameof(XtraReportVacationsOverallWithDepartment)));
        }
    }
}
