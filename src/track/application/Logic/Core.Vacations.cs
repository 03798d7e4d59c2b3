using System;
using System.Collections.Generic;
using System.Linq;
using track.application.Helpers;
using track.application.Models;
using track.domain;
using track.domain.Entities;
using track.resources.Resources.Localization;

namespace track.application.Logic
{
    public partial class Core
    {
        /// <summary>
        /// Writes the employee's vacation resume of the year: the total from the employee's yearly
        /// days, the used days from the approved vacations starting in the year (each type's days
        /// per booked day, so half days count half, rounded up), and the days carried from the
        /// previous year's resume unless the older days were fixed by hand.
        /// </summary>
        public void CalcVacationsResume(string idEmployee, int year)
        {
            if (!Guid.TryParse(idEmployee, out Guid id))
                return;
            EmployeeDto employee = _logic.CrudService.Get<EmployeeDto>(id);
            if (employee == null)
                return;

            Dictionary<Guid, decimal> daysByType = _logic.CrudService.GetAll<VacationTypeDto>().ToDictionary(type => type.IdVacationsType, type => type.Days);
            decimal used = _logic.CrudService.GetByColumn<VacationDto>(id, "IdEmployees")
                .Where(vacation => vacation.Approved && vacation.StartDate.Year == year)
                .Sum(vacation => vacation.NumberDays * (daysByType.TryGetValue(vacation.IdVacationsType, out decimal days) ? days : 1m));

            List<VacationResumeDto> resumes = _logic.CrudService.GetByColumn<VacationResumeDto>(id, "IdEmployee").Where(resume => resume.DeletedAt == null).ToList();
            VacationResumeDto previous = resumes.FirstOrDefault(resume => resume.Year == year - 1);
            VacationResumeDto current = resumes.FirstOrDefault(resume => resume.Year == year);
            bool isNew = current == null;
            current ??= new VacationResumeDto { IdEmployee = id, Year = year };
            current.Total = employee.YearVacationDays;
            current.Used = (int)Math.Ceiling(used);
            if (!current.OlderFixed)
                current.Older = previous == null ? 0 : Math.Max(0, previous.Total + previous.Older - previous.Used);

            if (isNew)
                _logic.CrudService.Add(current);
            else
                _logic.CrudService.Update(current);
        }

        /// <summary>
        /// Books a vacation of the employee from start to end (or edits the given one): refused when
        /// it overlaps another of the employee's vacations or holds no working day (weekends and the
        /// employee's holidays); otherwise stored as approved, with its working days, and the
        /// resume of its year recalculated. portalBaseUrl is the portal address for notices.
        /// </summary>
        public CheckVacationsResult CheckVacationsToAddOrEdit(VacationDto vacation, Guid idEmployee, DateTime start, DateTime end, Guid idVacationType, string observation, string portalBaseUrl)
        {
            if (end < start)
                return new CheckVacationsResult { ErrorMessage = "A data de fim é anterior à de início." };

            VacationDto overlap = _logic.CrudService.GetByColumn<VacationDto>(idEmployee, "IdEmployees")
                .FirstOrDefault(other => (vacation == null || other.IdVacations != vacation.IdVacations) && other.StartDate <= end && other.EndDate >= start);
            if (overlap != null)
                return new CheckVacationsResult { ErrorMessage = string.Format("Já existem férias marcadas de {0:dd/MM/yyyy} a {1:dd/MM/yyyy}.", overlap.StartDate, overlap.EndDate) };

            int workingDays = 0;
            for (DateTime day = start.Date; day <= end.Date; day = day.AddDays(1))
            {
                if (!BusinessCalendarHelper.IsWeekend(day) && !VerifyHolidays(day, idEmployee))
                    workingDays++;
            }
            if (workingDays == 0)
                return new CheckVacationsResult { ErrorMessage = "O período não tem dias úteis (fim de semana ou feriado)." };

            VacationDto target = vacation ?? new VacationDto();
            target.IdEmployees = idEmployee;
            target.StartDate = start;
            target.EndDate = end;
            target.DateOfProccess = DateTime.Now;
            target.NumberDays = workingDays;
            target.Observations = observation;
            target.TypeVacation = idVacationType;
            target.IdVacationsType = idVacationType;
            target.Approved = true;
            target.ApprovedByAdmin = true;
            bool saved = vacation == null ? _logic.CrudService.Add(target) : _logic.CrudService.Update(target);
            if (!saved)
                return new CheckVacationsResult { ErrorMessage = Resx.Error };

            CalcVacationsResume(idEmployee.ToString(), start.Year);
            return new CheckVacationsResult { Success = true };
        }
    }
}
