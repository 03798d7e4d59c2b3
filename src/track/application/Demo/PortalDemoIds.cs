using System;
using System.Globalization;

namespace track.application.Demo
{
    /// <summary>
    /// Deterministic ids of the demonstration rows: the text of Id(slot, index) starts with
    /// Prefix(slot), eight digits (so no prefix starts another), and ends with the index in twelve
    /// digits (so text order is number order).
    /// </summary>
    public static class PortalDemoIds
    {
        public static string Prefix(int slot)
        {
            return "9" + slot.ToString("D7", CultureInfo.InvariantCulture);
        }

        public static Guid Id(int slot, int index)
        {
            return new Guid(Prefix(slot) + "-0000-0000-0000-" + index.ToString("D12", CultureInfo.InvariantCulture));
        }
    }
}
