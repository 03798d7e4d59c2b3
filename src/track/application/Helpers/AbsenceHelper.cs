/*
 * Formats employee absences as display text and decides whether one absence counts as a full day.
 * The two BuildAbsenceInfo overloads read either DataTable rows or AbsenceWithReasonDto items and
 * join one entry per absence with " | ". Each uses the matching private GetAbsenceTimeString
 * overload to render the hours and minutes as HH:MM. BuildTotalAbsenceTime renders a total after
 * folding days into hours. GetAbsenceFullDay finds the employee's work summary row for the absence
 * start date and compares its minimum work hours with the absence.
 */
using track.application.Dtos.Aggregates;
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using track.domain.Entities;
using track.infrastructure.logging;

namespace track.application.Helpers
{
    public static class AbsenceHelper
    {
        /// <summary>
        /// The flags are tested in the order showCode, showDetails, onlyName, so showCode wins when
        /// several are set; with none set each entry is "reasonName - HH:MM". The row needs the
        /// columns that the chosen format reads.
        /// </summary>
        public static string BuildAbsenceInfo(DataTable absenceInfoAux, bool showDetails = false, bool showCode = false, bool onlyName = false)
        {
            var mystr = new StringBuilder();
            if (absenceInfoAux != null)
            {
                foreach (DataRow dr in absenceInfoAux.Rows)
                {
                    // A separator goes before every entry except when nothing has been written
                    // yet, so an entry whose text is empty gets no separator after it.
                    if (mystr.ToString() != String.Empty)
                    {
                        mystr.Append(" | ");
                    }
                    if (showCode)
                    {
                        mystr.Append(dr["codereason"].ToString() + " - " + dr["reasonName"].ToString());
                    }
                    else if (showDetails)
                    {
                        mystr.Append(dr["reasonName"].ToString() + " - " + GetAbsenceTimeString(dr) + " (" + dr["comments"]?.ToString() + ")");
                    }
                    else if (onlyName)
                    {
                        mystr.Append(dr["reasonName"].ToString());
                    }
                    else
                    {
                        mystr.Append(dr["reasonName"].ToString() + " - " + GetAbsenceTimeString(dr));
                    }
                }
            }
            // A null table, or a table with no rows, gives a single space rather than an empty
            // string; two rows might give "Sick - 02:30 | Doctor - 01:05".
            return (mystr.ToString().Length == 0) ? " " : mystr.ToString();
        }

        /// <summary>
        /// Same format rules as the DataTable overload, but values come from each item's Reason and
        /// Absence, so a null Reason or Absence throws.
        /// </summary>
        public static string BuildAbsenceInfo(List<AbsenceWithReasonDto> absencesList, bool showDetails = false, bool showCode = false, bool onlyName = false)
        {
            var mystr = new StringBuilder();
            if (absencesList != null)
            {
                foreach (AbsenceWithReasonDto abR in absencesList)
                {
                    if (mystr.ToString() != String.Empty)
                    {
                        mystr.Append(" | ");
                    }
                    if (showCode)
                    {
                        mystr.Append(abR.Reason.Code + " - " + abR.Reason.Name);
                    }
                    else if (showDetails)
                    {
                        mystr.Append(abR.Reason.Name + " - " + GetAbsenceTimeString(abR.Absence) + " (" + abR.Absence.Comments + ")");
                    }
                    else if (onlyName)
                    {
                        mystr.Append(abR.Reason.Name);
                    }
                    else
                    {
                        mystr.Append(abR.Reason.Name + " - " + GetAbsenceTimeString(abR.Absence));
                    }
                }
            }
            return (mystr.ToString().Length == 0) ? " " : mystr.ToString();
        }


        /// <summary>
        /// Transform dt row absence into string HH:MM
        /// </summary>
        private static string GetAbsenceTimeString(DataRow dr)
        {
            var mystrAux = new StringBuilder();
            // Hours are padded to at least two digits: 3 becomes "03", while 125 stays "125".
            mystrAux.Append(dr["hours"].ToString().PadLeft(2, '0'));
            mystrAux.Append(":");
            // Minutes of one digit get a leading zero, so hours 3 and minutes 5 give "03:05".
            if (dr["minutes"].ToString().Length == 1)
            {
                mystrAux.Append("0");
            }

            mystrAux.Append(dr["minutes"].ToString());
            return mystrAux.ToString();
        }

        /// <summary>
        /// Transform absence into string HH:MM
        /// </summary>
        private static string GetAbsenceTimeString(AbsenceDto absence)
        {
            var mystrAux = new StringBuilder();
            mystrAux.Append(absence.Hours.ToString().PadLeft(2, '0'));
            mystrAux.Append(":");
            if (absence.Minutes.ToString().Length == 1)
            {
                mystrAux.Append("0");
            }
            mystrAux.Append(absence.Minutes.ToString());

            return mystrAux.ToString();
        }

        /// <summary>
        /// Each positive day adds 24 hours, and zero or negative days add nothing; days 1, hours 2
        /// and minutes 5 give "26h 5min" with hoursMin and "26:05" without it.
        /// </summary>
        public static string BuildTotalAbsenceTime(int days, int hours, int minutes, bool hoursMin = true)
        {
            StringBuilder mystr = new StringBuilder();
            
            if (days > 0)
                hours += days * 24;

            if (hoursMin)
            {
                mystr.Append(hours);
                mystr.Append("h ");
                mystr.Append(minutes);
                mystr.Append("min");
            }
            else
            {
                // Only values below 10 get a leading zero, so hours of 100 or more print in full.
                if (hours < 10)
                {
                    mystr.Append("0");
                }
                mystr.Append(hours);
                mystr.Append(":");
                if (minutes < 10)
                {
                    mystr.Append("0");
                }
                mystr.Append(minutes);
            }

            return mystr.ToString();
        }

        /// <summary>
        /// Returns 1 for a full-day absence and 0 otherwise.
        /// </summary>
        public static int GetAbsenceFullDay(DataRow absenceRow, DataTable workResumeTable)
        {
            int _fullDay = 0;

            try
            {
                // Get full day value by checking hours and min work hours
                DateTime tbStartDate = Convert.ToDateTime(absenceRow["startDate"]);
                string tbDBStartDate = DateTimeHelper.DateTimeToString(tbStartDate);
                // Matches rows of the same employee whose startOfDay to endOfDay range covers the
                // absence start; only the first match is used.
                DataRow[] rowsToConsolidate = workResumeTable.Select(string.Format("startOfDay <= '{0}' AND endOfDay >= '{1}' AND idEmployee = '{2}'", tbDBStartDate, tbDBStartDate, absenceRow["idEmployee"]));
                if (rowsToConsolidate != null && rowsToConsolidate.Length > 0)
                {
                    DateTime minWorkHour = Convert.ToDateTime(rowsToConsolidate[0]["minWorkHours"]);
                    TimeSpan min = new TimeSpan(minWorkHour.Hour, minWorkHour.Minute, minWorkHour.Second);

                    // Check if absence discount from expected day
                    if (StringHelper.GetBoolFromString(absenceRow["discountFromExpectedHours"].ToString(), false))
                    {
                        // Full day absence only if min work hours is 0
                        if (min.TotalMinutes == 0)
                        {
                            // An absence that discounts expected hours is a full day only when the
                            // minimum work hours are zero.
                            _fullDay = 1;
                        }
                    }
                    else
                    {
                        // Check if absence is higher then min of current date
                        TimeSpan absenceHours = new TimeSpan(Convert.ToInt32(absenceRow["hours"]), Convert.ToInt32(absenceRow["minutes"]), 0);
                        // With minimum work hours of 04:00 and an absence of 4h 0min, 240 >= 240
                        // gives 1.
                        if (absenceHours.TotalMinutes >= min.TotalMinutes)
                        {
                            _fullDay = 1;
                        }
                    }
                }
                else
                {
                    // With no work summary row for that date, the absence counts as a full day.
                    _fullDay = 1;
                }

            }
            catch (Exception exc)
            {
                // A missing column or a failed conversion is logged and the result stays 0.
                AppLog.Log.Error(exc.Message, exc);
            }

            return _fullDay;
        }

    }
}
