using System;
using System.Globalization;

namespace track.application.Demo
{
    /// <summary>
    /// Deterministic ids of the demonstration rows: the text of Id(slot, index) starts with
    /// Prefix(slot), three digits (so no prefix starts another), followed by the index in five
    /// digits (so text order is number order). The index stays in the first group of the id, which
    /// the integrations take as a record's stamp.
    /// </summary>
    public static class PortalDemoIds
    {
        public static string Prefix(int slot)
        {
            return "9" + slot.ToString("D2", CultureInfo.InvariantCulture);
        }

        public static Guid Id(int slot, int index)
        {
            return new Guid(Prefix(slot) + index.ToString("D5", CultureInfo.InvariantCulture) + "-0000-0000-0000-000000000000");
        }
    }
}
