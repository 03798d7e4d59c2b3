namespace track.resources.Resources.Localization
{
    /// <summary>The portal's interface texts (Portuguese).</summary>
    public static partial class Resx
    {
        public static string Error => "Erro";

        public static string Vacations => "Férias";
    }
}
