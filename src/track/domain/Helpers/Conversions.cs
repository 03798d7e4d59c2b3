using System;
using System.Globalization;

namespace track.domain.Helpers
{
    public static class Conversions
    {
        /// <summary>The value as a double (invariant culture), or defaultValue when it is null or not a number.</summary>
        public static double GetDouble(object value, double defaultValue = 0.0)
        {
            if (value == null || value is DBNull)
                return defaultValue;
            try
            {
                return Convert.ToDouble(value, CultureInfo.InvariantCulture);
            }
            catch (Exception ex) when (ex is FormatException || ex is InvalidCastException || ex is OverflowException)
            {
                return defaultValue;
            }
        }
    }
}
