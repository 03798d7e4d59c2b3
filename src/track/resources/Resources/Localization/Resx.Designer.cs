using System.Resources;

namespace track.resources.Resources.Localization
{
    /// <summary>
    /// Strongly-typed access to Resx.resx, the portal's strings (neutral language: Portuguese),
    /// embedded as track.resources.Resources.Localization.Resx.resources.
    /// </summary>
    public static class Resx
    {
        private static ResourceManager resourceMan;

        public static ResourceManager ResourceManager => resourceMan ??= new ResourceManager("track.resources.Resources.Localization.Resx", typeof(Resx).Assembly);
        public static string Vacations => ResourceManager.GetString("Vacations");
        public static string Holiday => ResourceManager.GetString("Holiday");
        public static string MissingMovements => ResourceManager.GetString("MissingMovements");
        public static string January => ResourceManager.GetString("January");
        public static string February => ResourceManager.GetString("February");
        public static string March => ResourceManager.GetString("March");
        public static string April => ResourceManager.GetString("April");
        public static string May => ResourceManager.GetString("May");
        public static string June => ResourceManager.GetString("June");
        public static string July => ResourceManager.GetString("July");
        public static string August => ResourceManager.GetString("August");
        public static string September => ResourceManager.GetString("September");
        public static string October => ResourceManager.GetString("October");
        public static string November => ResourceManager.GetString("November");
        public static string December => ResourceManager.GetString("December");
        public static string Monday2 => ResourceManager.GetString("Monday2");
        public static string Monday3 => ResourceManager.GetString("Monday3");
        public static string Tuesday2 => ResourceManager.GetString("Tuesday2");
        public static string Tuesday3 => ResourceManager.GetString("Tuesday3");
        public static string Wednesday2 => ResourceManager.GetString("Wednesday2");
        public static string Wednesday3 => ResourceManager.GetString("Wednesday3");
        public static string Thursday2 => ResourceManager.GetString("Thursday2");
        public static string Thursday3 => ResourceManager.GetString("Thursday3");
        public static string Friday2 => ResourceManager.GetString("Friday2");
        public static string Friday3 => ResourceManager.GetString("Friday3");
        public static string Saturday2 => ResourceManager.GetString("Saturday2");
        public static string Saturday3 => ResourceManager.GetString("Saturday3");
        public static string Sunday2 => ResourceManager.GetString("Sunday2");
        public static string Sunday3 => ResourceManager.GetString("Sunday3");
        public static string Error => ResourceManager.GetString("Error");
        public static string ImportEmployeesIntegration => ResourceManager.GetString("ImportEmployeesIntegration");
        public static string ExportExtraHoursIntegration => ResourceManager.GetString("ExportExtraHoursIntegration");
        public static string ExportAbsencesIntegration => ResourceManager.GetString("ExportAbsencesIntegration");
        public static string ExportVacationsIntegration => ResourceManager.GetString("ExportVacationsIntegration");
        public static string ExportMealsIntegration => ResourceManager.GetString("ExportMealsIntegration");
        public static string ExportCanteenIntegration => ResourceManager.GetString("ExportCanteenIntegration");
    }
}
