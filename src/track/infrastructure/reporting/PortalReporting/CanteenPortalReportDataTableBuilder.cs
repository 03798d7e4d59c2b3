/*
 * Converts canteen view-model rows into untyped DataTables for portal reports, with one method per
 * report shape. Each method declares its columns and then adds one DataRow per input row. Values
 * are passed by position, so the arguments to Rows.Add must stay in the same order as the
 * Columns.Add calls. The reservation table formats its timestamps and weekday here, while the dish
 * aggregate table copies text that its rows have already formatted.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using track.application.ViewModels.Canteen;

namespace track.infrastructure.reporting.PortalReporting
{
    internal static class CanteenPortalReportDataTableBuilder
    {
        /// <summary>
        /// Only dateReservation stays a DateTime column. createdAt and dateCheckIn are stored as
        /// text in this invariant 24-hour pattern, so 13:05 prints as 13:05:00 whatever the server
        /// culture.
        /// </summary>
        private const string DateTimeFormat = "yyyy-MM-dd HH:mm:ss";

        public static DataTable ToReservationReportTable(IReadOnlyList<CanteenEmployeeReservationListRowViewModel> rows)
        {
            var table = new DataTable();
            table.Columns.Add("number", typeof(int));
            table.Columns.Add("name", typeof(string));
            table.Columns.Add("dateReservation", typeof(DateTime));
            table.Columns.Add("weekDay", typeof(string));
            table.Columns.Add("createdAt", typeof(string));
            table.Columns.Add("plates", typeof(string));
            table.Columns.Add("dateCheckIn", typeof(string));

            var culture = new CultureInfo("pt-PT");
            foreach (CanteenEmployeeReservationListRowViewModel row in rows)
            {
                // The weekday comes from the pt-PT day names, and its first letter is upper-cased
                // in that culture, so segunda-feira becomes Segunda-feira. The guard skips
                // indexing when the name is empty.
                string weekDay = culture.DateTimeFormat.GetDayName(row.DateReservation.DayOfWeek);
                if (!string.IsNullOrEmpty(weekDay))
                {
                    weekDay = char.ToUpper(weekDay[0], culture) + weekDay.Substring(1);
                }

                string createdAt = row.CreatedAt.ToString(DateTimeFormat, CultureInfo.InvariantCulture);
                string checkIn = row.DateCheckIn.HasValue
                    ? row.DateCheckIn.Value.ToString(DateTimeFormat, CultureInfo.InvariantCulture)
                    : string.Empty;

                table.Rows.Add(row.Number, row.Name, row.DateReservation, weekDay, createdAt, row.Plates, checkIn);
            }

            return table;
        }

        public static DataTable ToDishAggregateReportTable(IReadOnlyList<CanteenDishAggregateReportRowViewModel> rows)
        {
            var table = new DataTable();
            table.Columns.Add("plate", typeof(string));
            table.Columns.Add("date", typeof(string));
            table.Columns.Add("weekDay", typeof(string));
            table.Columns.Add("total", typeof(int));

            foreach (CanteenDishAggregateReportRowViewModel row in rows)
            {
                table.Rows.Add(row.Plate, row.DateDisplay, row.WeekDay, row.Total);
            }

            return table;
        }
    }
}
