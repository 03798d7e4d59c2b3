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
        /// <summary>
        /// The schedule of each day from start to end, keyed by midnight: the employee's profile on
        /// that day (EmployeeProfile, else the employee's), its month plan's DayN, replaced by a
        /// schedule change of that day. Each value is a copy with EmployeeHasSchedule (false on the
        /// day-off schedule AppIdentifiers.idSchedules) and the day's StartOfDay and EndOfDay.
        /// </summary>
        public Dictionary<DateTime, ScheduleDto> GetSchedulesDictionary(Guid idEmployee, DateTime start, DateTime end)
        {
            var result = new Dictionary<DateTime, ScheduleDto>();
            EmployeeDto employee = _logic.CrudService.Get<EmployeeDto>(idEmployee);
            if (employee == null)
                return result;
            List<EmployeeProfileDto> profiles = _logic.CrudService.GetByColumn<EmployeeProfileDto>(idEmployee, "IdEmployee");
            List<ScheduleChangeDto> changes = _logic.CrudService.GetByColumn<ScheduleChangeDto>(idEmployee, "IdEmployee");
            var plans = new Dictionary<(Guid, int, int), MonthScheduleDto>();
            var schedules = new Dictionary<Guid, ScheduleDto>();
            MethodInfo clone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
            for (DateTime day = start.Date; day <= end; day = day.AddDays(1))
            {
                Guid? idProfile = profiles.FirstOrDefault(x => x.DataInit.Date <= day && day <= x.DataEnd)?.IdProfile ?? employee.IdProfile;
                Guid? idSchedule = changes.LastOrDefault(x => x.Date.Date == day)?.IdScheduleAfter;
                if (idSchedule == null && idProfile != null)
                {
                    var key = (idProfile.Value, day.Year, day.Month);
                    if (!plans.TryGetValue(key, out MonthScheduleDto plan))
                    {
                        Guid? idPlan = _logic.CrudService.GetByFilters<ProfileMonthScheduleDto>(new[] { CrudFilter.Equal("IdProfile", key.Item1), CrudFilter.Equal("Year", day.Year), CrudFilter.Equal("Month", day.Month) })
                            .FirstOrDefault()?.IdMonthSchedules;
                        plans[key] = plan = idPlan == null ? null : _logic.CrudService.Get<MonthScheduleDto>(idPlan.Value);
                    }
                    idSchedule = (Guid?)typeof(MonthScheduleDto).GetProperty("Day" + day.Day).GetValue(plan ?? new MonthScheduleDto());
                }
                if (idSchedule == null || idSchedule == Guid.Empty)
                    continue;
                if (!schedules.TryGetValue(idSchedule.Value, out ScheduleDto schedule))
                    schedules[idSchedule.Value] = schedule = _logic.CrudService.Get<ScheduleDto>(idSchedule.Value);
                if (schedule == null)
                    continue;
                var daySchedule = (ScheduleDto)clone.Invoke(schedule, null);
                daySchedule.EmployeeHasSchedule = schedule.IdSchedules != AppIdentifiers.idSchedules;
                daySchedule.StartOfDay = daySchedule.EmployeeHasSchedule ? day + schedule.StartEntryHour.TimeOfDay : day;
                daySchedule.EndOfDay = daySchedule.EmployeeHasSchedule ? day + schedule.StopExitHour.TimeOfDay : day.AddDays(1).AddSeconds(-1);
                // A shift that ends at or before its start time ends the next day.
                if (daySchedule.EndOfDay <= daySchedule.StartOfDay)
                    daySchedule.EndOfDay = daySchedule.EndOfDay.AddDays(1);
                result[day] = daySchedule;
            }
            return result;
        }

        public bool VerifyHolidays(DateTime date, string idEmployee)
        {
            return VerifyHolidays(date, Guid.TryParse(idEmployee, out Guid id) ? id : Guid.Empty);
        }

        /// <summary>
        /// Whether the date is a holiday for the employee: a fixed holiday (every year on its day
        /// and month) or one of that year, national (no city) or of the employee's city.
        /// </summary>
        public bool VerifyHolidays(DateTime date, Guid idEmployee)
        {
            Guid city = _logic.AuxiliarTables.Employees.FirstOrDefault(x => x.IdEmployees == idEmployee)?.City ?? Guid.Empty;
            return _logic.CrudService.GetByFilters<HolidayDto>(new[] { CrudFilter.Equal("Day", date.Day), CrudFilter.Equal("Month", date.Month) })
                .Any(x => x.DeletedAt == null && (x.Fixed || x.Year == date.Year) && (x.HolidayCity == Guid.Empty || x.HolidayCity == city));
        }

        /// <summary>Whether an approved vacation of the employee covers the date's day; vacation is the first such.</summary>
        public bool IsEmployeeOnVacations(string idEmployee, DateTime date, out VacationDto vacation)
        {
            vacation = _logic.CrudService.GetByFilters<VacationDto>(new[] { CrudFilter.Equal("IdEmployees", Guid.Parse(idEmployee)), CrudFilter.Equal("Approved", true) })
                .FirstOrDefault(x => x.StartDate.Date <= date.Date && date.Date <= x.EndDate);
            return vacation != null;
        }
    }
}
