using track.application.Interfaces;
using track.infrastructure.reporting.PortalXtraReports;

namespace track.infrastructure.reporting.XtraReports
{
    public class EmplOutServiceTasksXtraReport : PortalXtraReportBase
    {
        /// <summary>The report shows text after its layout's texts.</summary>
        public EmplOutServiceTasksXtraReport(ILogicContext logic, string text)
            : base(logic)
        {
            // Layout files are looked up by this class name, so a rename must also rename both
            // .repx files.
            TryApplyPortalLayout(PortalReportLayout.Override(nameof(EmplOutServiceTasksXtraReport)), PortalReportLayout.File(ResolveReportingAssemblyDefaultsDirectory(), nameof(EmplOutServiceTasksXtraReport)));
            Texts.Add(text);
        }
    }
}
