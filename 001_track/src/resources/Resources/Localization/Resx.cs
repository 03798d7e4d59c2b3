namespace track.resources.Resources.Localization
{
    /// <summary>The portal's interface texts (Portuguese).</summary>
    public static partial class Resx
    {
        public static string Error => "Erro";

        public static string Vacations => "Férias";

        public static string ImportEmployeesIntegration => "Importação de funcionários da integração {0}";

        public static string ExportExtraHoursIntegration => "Exportação de horas extra para a integração {0}";

        public static string ExportAbsencesIntegration => "Exportação de ausências para a integração {0}";

        public static string ExportVacationsIntegration => "Exportação de férias para a integração {0}";

        public static string ExportMealsIntegration => "Exportação de subsídios de refeição para a integração {0}";

        public static string ExportCanteenIntegration => "Exportação de marcações da cantina para a integração {0}";
    }
}
