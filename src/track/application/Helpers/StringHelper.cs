namespace track.application.Helpers
{
    public static class StringHelper
    {
        /// <summary>"1", "true", "S" or "sim" give true, "0", "false", "N" or "não" false (any case); other text gives defaultValue.</summary>
        public static bool GetBoolFromString(string value, bool defaultValue)
        {
            switch ((value ?? string.Empty).Trim().ToLowerInvariant())
            {
                case "1":
                case "true":
                case "s":
                case "sim":
                    return true;
                case "0":
                case "false":
                case "n":
                case "não":
                    return false;
                default:
                    return defaultValue;
            }
        }
    }
}
