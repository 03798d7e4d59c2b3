using System;
using System.Globalization;
using System.Linq;
using track.resources.Resources.Localization;

namespace track.application.Helpers
{
    public static class BusinessCalendarHelper
    {
        /// <summary>
        /// Function to estimate the number of business days that are missing.
        /// </summary>
        /// <param name="firstDay"> It is the initial day used to calculate the business elements. </param>
        /// <param name="lastDay"> It is the final day used to calculate the business elements. </param>
        /// <param name="bankHolidays"> It is the collection of official holidays declared by the authorities. </param>
        /// <returns>  Import integer, containing the information of the numbers of elements.</returns>
        public static int BusinessDaysUntil(DateTime firstDay, DateTime lastDay, DateTime[] bankHolidays)
        {
            // Times are dropped and both ends are inclusive. Monday to Friday of the same week
            // gives 5, and Monday to the next Monday gives 6.
            firstDay = firstDay.Date;
            lastDay = lastDay.Date;
            if (firstDay > lastDay)
            {
                // A last day before the first throws. The same day is allowed and counts once.
                throw new ArgumentException("Incorrect last day " + lastDay);
            }
            
            TimeSpan span = lastDay - firstDay;
            int businessDays = span.Days + 1;
            // Each whole week holds exactly two weekend days, which are subtracted after the
            // leftover days are handled.
            int weeks = businessDays / 7;
            if (businessDays > weeks * 7)
            {
                // Sunday is mapped to 7 so the week runs from Monday as 1 to Sunday as 7, with
                // weekend days 6 and 7.
                int firstDayOfWeek = (int)(firstDay.DayOfWeek == DayOfWeek.Sunday ? DayOfWeek.Sunday + 7 : firstDay.DayOfWeek);
                int lastDayOfWeek = (int)(lastDay.DayOfWeek == DayOfWeek.Sunday ? DayOfWeek.Sunday + 7 : lastDay.DayOfWeek);
                if (lastDayOfWeek < firstDayOfWeek)
                {
                    // When the leftover days wrap into the next week, the last day is moved past
                    // 7. For example, Friday to Monday becomes 5 to 8.
                    lastDayOfWeek += 7;
                }
                // Leftover days starting Monday to Saturday lose two days when they reach Sunday
                // and one when they reach only Saturday. Friday to Monday gives 4 - 2 = 2.
                if (firstDayOfWeek <= 6)
                {
                    if (lastDayOfWeek >= 7)
                    {
                        businessDays -= 2;
                    }
                    else if (lastDayOfWeek >= 6)
                    {
                        businessDays -= 1;
                    }
                }
                else if (firstDayOfWeek <= 7 && lastDayOfWeek >= 7)
                {
                    businessDays -= 1;
                }
            }
            businessDays -= weeks + weeks;
            // Each in-range date subtracts one day, once however often it is listed, and only on
            // a weekday, as weekends are already out. A null array throws.
            foreach (DateTime bh in bankHolidays.Select(day => day.Date).Distinct())
            {
                if (firstDay <= bh && bh <= lastDay && !IsWeekend(bh))
                {
                    businessDays--;
                }
            }
            return businessDays;
        }

        /// <summary>
        /// Function to estimate the weekend weeks.
        /// </summary>
        /// <param name="date"> It is the the day to compute. </param>
        /// <returns>  Import boolean, containing the information if the day is in the weeked. </returns>
        public static bool IsWeekend(DateTime date)
        {
            return date.DayOfWeek == DayOfWeek.Saturday || date.DayOfWeek == DayOfWeek.Sunday;
        }

        /// <summary>
        /// Function to estimate the week number.
        /// </summary>
        /// <param name="dt"> It is the the day to compute. </param>
        /// <returns>  Import integer, containing the information of the numbers of weeks. </returns>

        public static int GetWeekCalc(DateTime dt)
        {
            // Weeks start on Monday, and week 1 is the first week with four days in the new year.
            // A 1 January falling on a Friday therefore gets the last week number of the previous
            // year.
            return CultureInfo.CurrentCulture.Calendar.GetWeekOfYear(dt, CalendarWeekRule.FirstFourDayWeek, DayOfWeek.Monday);
        }

        /// <summary>
        /// Function to estimate the month text.
        /// </summary>
        /// <param name="month"> It is the the month to compute. </param>
        /// <returns>  Import string, containing the information of the month. </returns>
        public static string GetMonthText(int month)
        {
            // Months outside 1 to 12 give an empty string.
            switch (month)
            {
                case 1:
                    return Resx.January;
                case 2:
                    return Resx.February;
                case 3:
                    return Resx.March;
                case 4:
                    return Resx.April;
                case 5:
                    return Resx.May;
                case 6:
                    return Resx.June;
                case 7:
                    return Resx.July;
                case 8:
                    return Resx.August;
                case 9:
                    return Resx.September;
                case 10:
                    return Resx.October;
                case 11:
                    return Resx.November;
                case 12:
                    return Resx.December;
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Function to estimate the week day name.
        /// </summary>
        /// <param name="date"> It is the the date to compute. </param>
        /// <param name="option"> It is the the type to compute. </param>
        /// <returns>  Import string, containing the information of the weekday.</returns>
        public static string GetWeekDayName(DateTime date, int option)
        {
            // Option 1 and option 0 pick two resource variants per day. Any other option gives an
            // empty string.
            switch (date.DayOfWeek)
            {
                case DayOfWeek.Monday:
                    switch (option)
                    {
                        case 1:
                            return Resx.Monday2;
                        case 0:
                            return Resx.Monday3;
                        default:
                            return "";
                    }
                case DayOfWeek.Tuesday:
                    switch (option)
                    {
                        case 1:
                            return Resx.Tuesday2;
                        case 0:
                            return Resx.Tuesday3;
                        default:
                            return "";
                    }
                case DayOfWeek.Wednesday:
                    switch (option)
                    {
                        case 1:
                            return Resx.Wednesday2;
                        case 0:
                            return Resx.Wednesday3;
                        default:
                            return "";
                    }
                case DayOfWeek.Thursday:
                    switch (option)
                    {
                        case 1:
                            return Resx.Thursday2;
                        case 0:
                            return Resx.Thursday3;
                        default:
                            return "";
                    }
                case DayOfWeek.Friday:
                    switch (option)
                    {
                        case 1:
                            return Resx.Friday2;
                        case 0:
                            return Resx.Friday3;
                        default:
                            return "";
                    }
                case DayOfWeek.Saturday:
                    switch (option)
                    {
                        case 1:
                            return Resx.Saturday2;
                        case 0:
                            return Resx.Saturday3;
                        default:
                            return "";
                    }
                case DayOfWeek.Sunday:
                    switch (option)
                    {
                        case 1:
                            return Resx.Sunday2;
                        case 0:
                            return Resx.Sunday3;
                        default:
                            return "";
                    }
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Function to estimate the week day name from date.
        /// </summary>
        /// <param name="date"> It is the the date to compute. </param>
        /// <returns>  Import string, containing the information of the weekday.</returns>
        public static string GetWeekDayName(DateTime date)
        {
            // Fixed Portuguese abbreviations that ignore the current culture; Saturday is "Sab"
            // without an accent.
            switch (date.DayOfWeek)
            {
                case DayOfWeek.Friday:
                    return "Sex";
                case DayOfWeek.Monday:
                    return "Seg";
                case DayOfWeek.Saturday:
                    return "Sab";
                case DayOfWeek.Sunday:
                    return "Dom";
                case DayOfWeek.Thursday:
                    return "Qui";
                case DayOfWeek.Tuesday:
                    return "Ter";
                case DayOfWeek.Wednesday:
                    return "Qua";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Function to return a text representation of a number (only portuguese).
        /// </summary>
        /// <param name="month"> It is the the month to compute in number. </param>
        /// <returns>  Import string, containing the information of the month in text.</returns>
        public static string GetMonthFromInt(int month)
        {
            // Fixed lower-case Portuguese names that ignore the current culture. Values outside 1
            // to 12 give an empty string.
            switch (month)
            {
                case 1:
                    return "janeiro";
                case 2:
                    return "fevereiro";
                case 3:
                    return "março";
                case 4:
                    return "abril";
                case 5:
                    return "maio";
                case 6:
                    return "junho";
                case 7:
                    return "julho";
                case 8:
                    return "agosto";
                case 9:
                    return "setembro";
                case 10:
                    return "outubro";
                case 11:
                    return "novembro";
                case 12:
                    return "dezembro";
                default:
                    return "";
            }
        }

    }
}
