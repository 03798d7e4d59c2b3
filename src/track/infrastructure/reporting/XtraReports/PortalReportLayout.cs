using System.IO;

namespace track.infrastructure.reporting.XtraReports
{
    /// <summary>
    /// Where a portal report's layouts are: "&lt;ReportClass&gt;.repx" in the content root's
    /// Reporting/PortalReports (the override) and in the reporting defaults directory.
    /// </summary>
    public static class PortalReportLayout
    {
        /// <summary>The settings' content root; the start sets it before it creates a report.</summary>
        public static string ContentRoot { get; set; }

        public static string Override(string reportName)
        {
            return File(ContentRoot == null ? null : Path.Combine(ContentRoot, "Reporting", "PortalReports"), reportName);
        }

        /// <summary>The layout file in directory, or null without a directory.</summary>
        public static string File(string directory, string reportName)
        {
            return string.IsNullOrWhiteSpace(directory) ? null : Path.Combine(directory, reportName + ".repx");
        }
    }
}
