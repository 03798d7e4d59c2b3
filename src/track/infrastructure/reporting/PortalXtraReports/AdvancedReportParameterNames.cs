/*
 * Holds two groups of shared string constants for advanced reports. The first group holds report
 * parameter names, each equal to its own constant name. The second holds control tag values that
 * carry a "track:" prefix.
 */
using DevExpress.XtraReports.UI;
using track.application.Interfaces;
using track.application.ViewModels;
using track.infrastructure.logging;
using track.infrastructure.reporting.XtraReports;

namespace track.infrastructure.reporting.PortalXtraReports
{
    public static class AdvancedReportParameterNames
    {
        public const string Username = "Username";
        public const string StartDate = "StartDate";
        public const string EndDate = "EndDate";
        public const string CompanyName = "CompanyName";
        public const string CompanyAddress = "CompanyAddress";
        public const string CompanyZipCode = "CompanyZipCode";
        public const string CompanyCity = "CompanyCity";
        public const string CompanyCountry = "CompanyCountry";
        public const string CompanyPhone = "CompanyPhone";
        public const string CompanyEmail = "CompanyEmail";
    }

    /// <summary>
    /// Tag strings are separate from parameter names and use the "track:" prefix, so the two kinds
    /// of key cannot collide.
    /// </summary>
    public static class AdvancedReportControlTags
    {
        public const string CompanyLogo = "track:CompanyLogo";
        public const string EmployeePhoto = "track:EmployeePhoto";
    }
}
