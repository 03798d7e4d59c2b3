namespace track.application.ViewModels
{
    /// <summary>
    /// Sentinel keys for dashboard totals that do not map one-to-one to a specific entity.
    /// </summary>
    public static class DashboardBarCategoryKeys
    {
        /// <summary>Employees with no department assigned.</summary>
        public const string NoDepartment = "__dashboard_no_department__";

        /// <summary>Any remainder beyond the top entries.</summary>
        public const string Other = "__dashboard_other__";
    }
}
