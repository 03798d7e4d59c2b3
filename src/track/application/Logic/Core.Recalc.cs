using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using track.application.Models;
using track.domain;
using track.domain.Entities;

namespace track.application.Logic
{
    public partial class Core
    {
        /// <summary>Times of day and durations are stored as this date carrying the time.</summary>
        private static readonly DateTime Zero = new DateTime(2000, 1, 1);

        private static readonly MethodInfo ShallowCopy = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        private static TimeSpan Span(DateTime value) => value.Year < 2000 ? TimeSpan.Zero : value - Zero;

        /// <summary>
        /// Writes or updates each employee's WorkResume of each day from start to end, from the
        /// day's schedule and time movements. Closed days are left as they are. background (true
        /// for the queued jobs) does not change the result.
        /// </summary>
        public void RecalcData(List<Guid> employeeIds, DateTime start, DateTime end, bool background)
        {
            List<HolidayDto> holidays = _logic.CrudService.GetAll<HolidayDto>().Where(h => h.DeletedAt == null).ToList();
            Dictionary<Guid, ReasonDto> reasons = _logic.CrudService.GetAll<ReasonDto>().ToDictionary(r => r.IdReasons);
            foreach (Guid idEmployee in employeeIds)
            {
                EmployeeDto employee = _logic.CrudService.Get<EmployeeDto>(idEmployee);
                if (employee == null) continue;
                // The day before gives the end of its window: a clocking it took is not taken again.
                Dictionary<DateTime, ScheduleDto> schedules = GetSchedulesDictionary(idEmployee, start.Date.AddDays(-1), end);
                List<MovementDto> movements = _logic.CrudService.GetByFilters<MovementDto>(new[]
                {
                    CrudFilter.Equal("IdEmployee", idEmployee),
                    CrudFilter.Equal("IsTimeMoviment", true),
                    CrudFilter.Between("Date", start.Date.AddDays(-1), end.Date.AddDays(2))
                }, CrudOrderBy.Ascending("Date")).Where(m => m.DeletedAt == null).ToList();
                List<WorkResumeDto> resumes = _logic.CrudService.GetByFilters<WorkResumeDto>(new[]
                {
                    CrudFilter.Equal("IdEmployee", idEmployee),
                    CrudFilter.Between("Date", start.Date, end.Date.AddDays(1).AddSeconds(-1))
                }).Where(r => r.DeletedAt == null).ToList();
                List<VacationDto> vacations = _logic.CrudService.GetByColumn<VacationDto>(idEmployee, "IdEmployees");
                List<AbsenceDto> absences = _logic.CrudService.GetByColumn<AbsenceDto>(idEmployee, "IdEmployees").Where(a => a.Approved).ToList();

                for (DateTime day = start.Date; day <= end.Date; day = day.AddDays(1))
                {
                    WorkResumeDto resume = resumes.FirstOrDefault(r => r.Date.Date == day);
                    if (resume != null && resume.Closed) continue;
                    bool added = resume == null;
                    resume ??= new WorkResumeDto { IdEmployee = idEmployee, Date = day, Day = day.Day, Month = day.Month, Year = day.Year, IdWorkInformation = AppIdentifiers.idWorkInformationDefault };

                    ScheduleDto schedule = schedules[day];
                    DateTime previousEnd = schedules[day.AddDays(-1)].EndOfDay;
                    List<DateTime> clockings = movements.Where(m => m.Date > previousEnd && m.Date >= schedule.StartOfDay && m.Date <= schedule.EndOfDay).Select(m => m.Date).ToList();
                    for (int slot = 0; slot < 10; slot++)
                        typeof(WorkResumeDto).GetProperty("M" + (slot + 1)).SetValue(resume, slot < clockings.Count ? clockings[slot] : Zero);
                    TimeSpan effective = TimeSpan.Zero;
                    for (int i = 0; i + 1 < clockings.Count; i += 2)
                        effective += clockings[i + 1] - clockings[i];

                    bool holiday = IsHoliday(day, employee, holidays);
                    bool workDay = schedule.EmployeeHasSchedule && !holiday;
                    TimeSpan expected = workDay ? Span(schedule.MinWorkHours) : TimeSpan.Zero;
                    TimeSpan late = workDay && clockings.Count > 0 ? clockings[0] - (day + schedule.EntryHour.TimeOfDay) : TimeSpan.Zero;
                    if (late < TimeSpan.Zero) late = TimeSpan.Zero;
                    TimeSpan extra = effective > expected ? effective - expected : TimeSpan.Zero;
                    List<ReasonDto> dayReasons = absences.Where(a => a.StartDate.Date <= day && a.EndDate.Date >= day)
                        .Select(a => reasons.TryGetValue(a.Reason, out ReasonDto reason) ? reason : null).ToList();
                    List<string> dayAbsences = dayReasons.Select(reason => reason?.Name ?? string.Empty).ToList();
                    bool mealDiscounted = dayReasons.Any(reason => reason != null && reason.DiscountMealAllowance);

                    // A day off is stored under the default day-off schedule, as the report reads it.
                    resume.IdSchedule = schedule.EmployeeHasSchedule ? schedule.IdSchedules : AppIdentifiers.idSchedules;
                    resume.StartOfDay = schedule.StartOfDay;
                    resume.EndOfDay = schedule.EndOfDay;
                    resume.MinWorkHours = Zero + expected;
                    resume.EfectiveWorkHours = resume.FullEfectiveWorkHours = Zero + effective;
                    resume.NightWork = Zero + (schedule.CountAsNightHours ? effective : TimeSpan.Zero);
                    resume.Meal = effective > TimeSpan.Zero && !mealDiscounted ? 1 : 0;
                    resume.Late = late > TimeSpan.Zero;
                    resume.LateTime = Zero + late;
                    resume.ExtraHours = Zero + extra;
                    resume.ExtraHoursToDisplay = ((int)extra.TotalHours).ToString("00") + ":" + extra.Minutes.ToString("00");
                    resume.HoursExpectedWork = (float)expected.TotalHours;
                    resume.HoursEfectiveWork = (float)effective.TotalHours;
                    resume.HoursLateTime = (float)late.TotalHours;
                    resume.HoursExtra = (float)extra.TotalHours;
                    resume.HasExceptions = clockings.Count % 2;
                    resume.IsOnVacancies = IsOnVacations(vacations, day, out _);
                    resume.IsOnAbsences = dayAbsences.Count > 0;
                    resume.AbsenceDescription = resume.AbsenceDescriptionOnlyName = string.Join(" | ", dayAbsences);
                    // Only a working day up to today can be missed.
                    resume.Fault = workDay && day <= DateTime.Today && clockings.Count == 0 && !resume.IsOnVacancies && !resume.IsOnAbsences;
                    if (!(added ? _logic.CrudService.Add(resume) : _logic.CrudService.Update(resume)))
                        throw new InvalidOperationException("The work resume of employee " + employee.Number + " on " + day.ToString("yyyy-MM-dd") + " could not be saved.");
                }
            }
        }

        /// <summary>
        /// The schedule of each day from start to end, keyed by its midnight: the employee's profile
        /// at that date (EmployeeProfile, else the employee's), its month plan, and an approved
        /// schedule change of that day. A day without one has EmployeeHasSchedule false. The day
        /// runs from StartOfDay to EndOfDay: the calendar day, or from the start of entries to the
        /// end of exits on the next day for a schedule whose exit is before its entry.
        /// </summary>
        public Dictionary<DateTime, ScheduleDto> GetSchedulesDictionary(Guid idEmployee, DateTime start, DateTime end)
        {
            var result = new Dictionary<DateTime, ScheduleDto>();
            EmployeeDto employee = _logic.CrudService.Get<EmployeeDto>(idEmployee);
            List<EmployeeProfileDto> profiles = _logic.CrudService.GetByColumn<EmployeeProfileDto>(idEmployee, "IdEmployee");
            // Status 1 is an approved change.
            List<ScheduleChangeDto> changes = _logic.CrudService.GetByColumns<ScheduleChangeDto>(new Dictionary<string, object> { { "IdEmployee", idEmployee }, { "Status", 1 } });
            var plans = new Dictionary<(Guid, int, int), MonthScheduleDto>();
            // No schedule and the default schedule (AppIdentifiers.idSchedules) mark a day off.
            var named = new Dictionary<Guid, ScheduleDto> { { Guid.Empty, null }, { AppIdentifiers.idSchedules, null } };
            for (DateTime day = start.Date; day <= end.Date; day = day.AddDays(1))
            {
                Guid? idProfile = profiles.Where(p => p.DataInit.Date <= day && p.DataEnd.Date >= day).OrderByDescending(p => p.DataInit)
                    .Select(p => (Guid?)p.IdProfile).FirstOrDefault() ?? employee?.IdProfile;
                Guid idSchedule = Guid.Empty;
                if (idProfile != null)
                {
                    var key = (idProfile.Value, day.Year, day.Month);
                    if (!plans.TryGetValue(key, out MonthScheduleDto plan))
                    {
                        ProfileMonthScheduleDto link = _logic.CrudService.GetByColumns<ProfileMonthScheduleDto>(new Dictionary<string, object> { { "IdProfile", idProfile.Value }, { "Year", day.Year }, { "Month", day.Month } }).FirstOrDefault();
                        plans[key] = plan = link == null ? null : _logic.CrudService.Get<MonthScheduleDto>(link.IdMonthSchedules);
                    }
                    if (plan != null) idSchedule = (Guid)typeof(MonthScheduleDto).GetProperty("Day" + day.Day).GetValue(plan);
                }
                ScheduleChangeDto change = changes.LastOrDefault(c => c.Date.Date == day);
                if (change != null) idSchedule = change.IdScheduleAfter;
                if (!named.TryGetValue(idSchedule, out ScheduleDto found))
                    named[idSchedule] = found = _logic.CrudService.Get<ScheduleDto>(idSchedule);

                ScheduleDto schedule = found == null ? new ScheduleDto { MinWorkHours = Zero } : (ScheduleDto)ShallowCopy.Invoke(found, null);
                schedule.EmployeeHasSchedule = found != null;
                bool overnight = found != null && found.ExitHour.TimeOfDay < found.EntryHour.TimeOfDay;
                schedule.StartOfDay = overnight ? day + found.StartEntryHour.TimeOfDay : day;
                schedule.EndOfDay = overnight ? day.AddDays(1) + found.StopExitHour.TimeOfDay : day.AddDays(1).AddSeconds(-1);
                result[day] = schedule;
            }
            return result;
        }

        /// <summary>
        /// Brings the work-day summaries up to date: RecalcData for the enabled employees from the
        /// first day of the previous month to today.
        /// </summary>
        public void calcStatistics()
        {
            List<Guid> employees = _logic.CrudService.GetAll<EmployeeDto>().Where(e => e.Enable && e.DeletedAt == null).Select(e => e.IdEmployees).ToList();
            RecalcData(employees, new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1).AddMonths(-1), DateTime.Today, false);
        }

        public bool VerifyHolidays(DateTime date, string idEmployee)
        {
            return VerifyHolidays(date, Guid.Parse(idEmployee));
        }

        /// <summary>
        /// True when a holiday falls on the date: a fixed one on its day and month of any year, else
        /// on its date; national (no city, or the default city) or of the employee's city.
        /// </summary>
        public bool VerifyHolidays(DateTime date, Guid idEmployee)
        {
            return IsHoliday(date, _logic.CrudService.Get<EmployeeDto>(idEmployee), _logic.CrudService.GetAll<HolidayDto>().Where(h => h.DeletedAt == null));
        }

        private static bool IsHoliday(DateTime date, EmployeeDto employee, IEnumerable<HolidayDto> holidays)
        {
            if (employee != null && employee.IgnoreHolidays) return false;
            return holidays.Any(h => h.Day == date.Day && h.Month == date.Month && (h.Fixed || h.Year == 0 || h.Year == date.Year)
                && (h.HolidayCity == Guid.Empty || h.HolidayCity == AppIdentifiers.idCity || h.HolidayCity == employee?.City));
        }

        /// <summary>True when an approved vacation of the employee covers the date (both ends included).</summary>
        public bool IsEmployeeOnVacations(string idEmployee, DateTime date, out VacationDto vacation)
        {
            return IsOnVacations(_logic.CrudService.GetByColumn<VacationDto>(Guid.Parse(idEmployee), "IdEmployees"), date, out vacation);
        }

        private static bool IsOnVacations(List<VacationDto> vacations, DateTime date, out VacationDto vacation)
        {
            vacation = vacations.FirstOrDefault(v => v.Approved && v.StartDate.Date <= date.Date && v.EndDate.Date >= date.Date);
            return vacation != null;
        }
    }
}
