using System;
using System.Collections.Generic;

namespace track.application.Helpers
{
    /// <summary>
    /// Una parte de un intervalo calendario: un dia y sus horas.
    /// </summary>
    public readonly struct CalendarDaySlice
    {
        public CalendarDaySlice(DateTime day, decimal hours)
        {
            // The day is normalised to midnight so that slices compare by date only.
            Day = day.Date;
            Hours = hours;
        }

        public DateTime Day { get; }
        public decimal Hours { get; }
    }

    /// <summary>
    /// Reparte un intervalo absoluto entre los dias de calendario que toca.
    /// Cada parte se asigna al dia calendario en el que empieza.
    /// </summary>
    public static class CalendarDayIntervalSplitter
    {
        /// <summary>
        /// True si el intervalo termina despues de la medianoche del dia en que empieza.
        /// </summary>
        public static bool CrossesMidnight(DateTime start, DateTime end)
        {
            // An interval ending exactly at the next midnight does not cross it.
            return end > start && end > start.Date.AddDays(1);
        }

        /// <summary>
        /// Reparte el intervalo en horas por dia calendario. Las horas maximas por entrada las validan
        /// la capa de negocio y la interfaz; la division solo garantiza que cada parte cabe en su dia.
        /// </summary>
        public static IReadOnlyList<CalendarDaySlice> Split(DateTime start, DateTime end)
        {
            var slices = new List<CalendarDaySlice>();
            // Empty or reversed intervals give no slices.
            if (end <= start)
            {
                return slices;
            }

            DateTime cursor = start;
            while (cursor < end)
            {
                // Media noche proximo dia ou end
                DateTime dayEnd = cursor.Date.AddDays(1);
                DateTime sliceEnd = end < dayEnd ? end : dayEnd;
                // Hours are rounded to two decimals. 22:00 to 02:30 the next day gives 2.00 and
                // 2.50. A slice that rounds to zero is dropped, but the cursor still moves on.
                decimal hours = Math.Round(Convert.ToDecimal((sliceEnd - cursor).TotalHours), 2);
                if (hours > 0)
                {
                    slices.Add(new CalendarDaySlice(cursor.Date, hours));
                }
                // Stops the loop if the cursor fails to advance.
                if(sliceEnd <= cursor){
                    break;
                }
                cursor = sliceEnd;
            }

            return slices;
        }
    }
}
