/*
 * An abstract XtraReport base that keeps a logic context for subclasses and loads a layout file
 * chosen from an optional override path and a default path. It also builds default-layout folder
 * paths under the directory of the assembly that contains it.
 */
using System;
using System.IO;
using DevExpress.XtraReports.UI;
using track.application.Interfaces;
using track.infrastructure.logging;

namespace track.infrastructure.reporting.PortalXtraReports
{
    public abstract class PortalXtraReportBase : XtraReport
    {
        protected PortalXtraReportBase(ILogicContext logic)
        {
            Logic = logic;
        }

        protected ILogicContext Logic { get; }

        /// <summary>
        /// The override path wins when it names an existing file. Otherwise the default path is
        /// tried. If neither file exists, no layout is loaded and the report keeps its current
        /// layout.
        /// </summary>
        protected void TryApplyPortalLayout(string overrideLayoutPath, string defaultLayoutPath)
        {
            if (!string.IsNullOrWhiteSpace(overrideLayoutPath) && File.Exists(overrideLayoutPath))
            {
                LoadLayout(overrideLayoutPath);
                return;
            }

            if (!string.IsNullOrWhiteSpace(defaultLayoutPath) && File.Exists(defaultLayoutPath))
            {
                LoadLayout(defaultLayoutPath);
            }
        }

        protected static string ResolveReportingAssemblyDefaultsDirectory()
        {
            return ResolveReportingAssemblyDirectory("PortalReports");
        }

        protected static string ResolveAdvancedReportDefaultsDirectory()
        {
            return ResolveReportingAssemblyDirectory("AdvancedReports");
        }

        /// <summary>
        /// Gives &lt;assembly directory&gt;/Reporting/&lt;subFolder&gt;/Defaults without checking
        /// that the folder exists. It returns null when the assembly Location is empty, for example
        /// for an assembly loaded from memory, or when resolving the path throws. Such a failure is
        /// logged.
        /// </summary>
        private static string ResolveReportingAssemblyDirectory(string subFolder)
        {
            try
            {
                string assemblyLocation = typeof(PortalXtraReportBase).Assembly.Location;
                if (string.IsNullOrWhiteSpace(assemblyLocation))
                {
                    return null;
                }

                string assemblyDirectory = Path.GetDirectoryName(assemblyLocation);
                if (string.IsNullOrWhiteSpace(assemblyDirectory))
                {
                    return null;
                }

                return Path.Combine(assemblyDirectory, "Reporting", subFolder, "Defaults");
            }
            catch (Exception ex)
            {
                AppLog.Log.Error("Failed to resolve report defaults directory.", ex);
                return null;
            }
        }
    }
}
