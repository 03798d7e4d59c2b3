using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using track.application.Dtos.Aggregates;
using track.application.Dtos.Helpers;
using track.application.Helpers;
using track.application.Interfaces;
using track.application.Models;
using track.domain;
using track.domain.Constants;
using track.domain.Entities;
using track.domain.Helpers;
using track.resources.Resources.Localization;

namespace track.application.Reporting;

/// <summary>
/// Holds only static methods and no fields, so each call works solely on its arguments and the
/// ILogicContext passed in, and nothing carries over between calls.
/// </summary>
public class logicReportGeneral
{
	/// <summary>
	/// Fills every ref table for the employees in selectedIdEmployees between searchStart and
	/// searchStop and returns the same DataTable instance that it assigns to result. The show*
	/// flags choose how the absence, movement and colour text is built. getParamExtraHours,
	/// getResume and addExtraHoursParamToDescription decide whether extra-hour records are read per
	/// employee. randomId gives filler rows their own ids, and showZones can write zone ids back to
	/// stored movements as a side effect.
	/// </summary>
	public static DataTable ConsultData(ILogicContext pLogic, ArrayList selectedIdEmployees, DateTime searchStart, DateTime searchStop, bool showColor, bool showAbsenceDetails, bool showAbsenceCode, bool showAbsenceOnlyName, bool showMovementsDetails, bool showMovementsDetailsInObservations, ref DataTable result, ref DataTable resultResumeAbsences, ref DataTable resultResumeExtraHours, ref DataTable resultResumeDelays, ref DataTable resultResumeFaults, ref DataTable selectedEmployees, ref DataTable selectedEmployeesResumeAbsences, ref DataTable selectedEmployeesResumeExtraHours, ref DataTable selectedEmployeesResumeDelays, ref DataTable selectedEmployeesResumeFaults, ref DataTable dtResume, bool randomId = false, bool getParamExtraHours = false, bool showMovementsOrigin = false, bool showZones = false, bool includeLateOnFault = false, bool paramExtraHoursFormatHHmm = false, bool extraHoursSaturdaySundayHolidayHasDayOff = false, bool getResume = false, bool addExtraHoursParamToDescription = false, bool ignorePortalDemo = false)
	{
		// Each entry's ToString must parse as a Guid. This runs before the try block, so a
		// malformed id throws FormatException to the caller instead of being logged. Duplicate ids
		// are kept, and that employee's rows would then be produced twice.
		List<Guid> selectedIdEmps = selectedIdEmployees.Cast<object>().Select((object x) => Guid.Parse(x.ToString())).ToList();
		// dtResume gets rows only when getResume is set, one per employee with work resumes. The
		// final Rows.Add fills it by position, so these fifteen columns must keep this order:
		// identity, function and department, five extra-hour totals, unjustified and late hours,
		// then the expected, effective and extra totals.
		dtResume = new DataTable();
		dtResume.Columns.Add("idEmployee", typeof(string));
		dtResume.Columns.Add("number", typeof(int));
		dtResume.Columns.Add("name", typeof(string));
		dtResume.Columns.Add("function", typeof(string));
		dtResume.Columns.Add("department", typeof(string));
		dtResume.Columns.Add("TotalExtraHours1", typeof(string));
		dtResume.Columns.Add("TotalExtraHours2", typeof(string));
		dtResume.Columns.Add("TotalExtraHoursSunday", typeof(string));
		dtResume.Columns.Add("TotalExtraHoursHoliday", typeof(string));
		dtResume.Columns.Add("TotalNocturnal", typeof(string));
		dtResume.Columns.Add("TotalInjustified", typeof(string));
		dtResume.Columns.Add("TotalLate", typeof(string));
		dtResume.Columns.Add("expected", typeof(string));
		dtResume.Columns.Add("efective", typeof(string));
		dtResume.Columns.Add("extra", typeof(string));
		// The detail schema is filled in two ways: by column name in AddDefaultDayOffRow and
		// AddRow, and by position in the long Rows.Add calls in the day loop. Adding, removing or
		// moving a column means changing all four positional Rows.Add calls in the same order, or
		// every later value shifts into the wrong column.
		result = new DataTable();
		result.Columns.Add("idEmployee", typeof(string));
		result.Columns.Add("number", typeof(int));
		result.Columns.Add("name", typeof(string));
		result.Columns.Add("depName", typeof(string));
		result.Columns.Add("date", typeof(DateTime));
		result.Columns.Add("dateStr", typeof(string));
		result.Columns.Add("weekDayName", typeof(string));
		result.Columns.Add("weekCalc", typeof(int));
		result.Columns.Add("movEntry1", typeof(string));
		result.Columns.Add("movExit1", typeof(string));
		result.Columns.Add("movEntry2", typeof(string));
		result.Columns.Add("movExit2", typeof(string));
		result.Columns.Add("movEntry3", typeof(string));
		result.Columns.Add("movExit3", typeof(string));
		result.Columns.Add("movEntry4", typeof(string));
		result.Columns.Add("movExit4", typeof(string));
		result.Columns.Add("movEntry5", typeof(string));
		result.Columns.Add("movExit5", typeof(string));
		result.Columns.Add("expectedHours", typeof(string));
		result.Columns.Add("efectiveHoursOriginal", typeof(string));
		result.Columns.Add("extraHours", typeof(string));
		result.Columns.Add("late", typeof(string));
		result.Columns.Add("extraInfo", typeof(string));
		result.Columns.Add("absenceInfo", typeof(string));
		result.Columns.Add("hasErrors", typeof(string));
		result.Columns.Add("HoursExpectedWork", typeof(float));
		result.Columns.Add("HoursEfectiveWork", typeof(float));
		result.Columns.Add("HoursLateTime", typeof(float));
		result.Columns.Add("HoursExtra", typeof(float));
		result.Columns.Add("textColor", typeof(string));
		result.Columns.Add("backColor", typeof(string));
		result.Columns.Add("rhEmployeeNumber", typeof(string));
		result.Columns.Add("scheduleInfo", typeof(string));
		result.Columns.Add("packageHoursMonthBefore", typeof(string));
		result.Columns.Add("packageHoursBalanceDay", typeof(string));
		result.Columns.Add("packageHoursBalanceMonth", typeof(string));
		result.Columns.Add("packageHoursBalanceMonthAccumulated", typeof(string));
		result.Columns.Add("idWorkResume", typeof(string));
		// m1 to m10 carry the raw punch timestamps behind the formatted movEntry/movExit strings.
		// Empty slots hold the fixed placeholder date set in the day loop and in
		// AddDefaultDayOffRow.
		result.Columns.Add("m1", typeof(DateTime));
		result.Columns.Add("m2", typeof(DateTime));
		result.Columns.Add("m3", typeof(DateTime));
		result.Columns.Add("m4", typeof(DateTime));
		result.Columns.Add("m5", typeof(DateTime));
		result.Columns.Add("m6", typeof(DateTime));
		result.Columns.Add("m7", typeof(DateTime));
		result.Columns.Add("m8", typeof(DateTime));
		result.Columns.Add("m9", typeof(DateTime));
		result.Columns.Add("m10", typeof(DateTime));
		result.Columns.Add("startOfDay", typeof(DateTime));
		result.Columns.Add("endOfDay", typeof(DateTime));
		result.Columns.Add("nightWork", typeof(string));
		result.Columns.Add("extraHoursOriginalValue", typeof(string));
		result.Columns.Add("extraHoursManualValue", typeof(string));
		result.Columns.Add("extraHoursToDisplay", typeof(string));
		result.Columns.Add("extraHoursAproved", typeof(bool));
		result.Columns.Add("packageHoursBalanceDayManual", typeof(string));
		result.Columns.Add("idHoursPackageResume", typeof(string));
		result.Columns.Add("packageHoursBalanceDayOriginal", typeof(string));
		result.Columns.Add("hourPackageApproved", typeof(bool));
		result.Columns.Add("justificationByEmployee", typeof(bool));
		result.Columns.Add("systemAbsencesDeleted", typeof(bool));
		result.Columns.Add("closed", typeof(bool));
		result.Columns.Add("movementsDetails", typeof(string));
		// exists is true for rows built from a stored work resume and false for filler rows, so
		// consumers can tell the two apart.
		result.Columns.Add("exists", typeof(bool));
		result.Columns.Add("faults", typeof(bool));
		result.Columns.Add("extraHoursDefault", typeof(string));
		result.Columns.Add("extraHoursFirstExtraHour", typeof(string));
		result.Columns.Add("extraHoursSecondExtraHour", typeof(string));
		result.Columns.Add("extraHoursThirdExtraHour", typeof(string));
		result.Columns.Add("extraHoursSaturdays", typeof(string));
		result.Columns.Add("extraHoursSundays", typeof(string));
		result.Columns.Add("extraHoursHolidays", typeof(string));
		result.Columns.Add("extraHoursDay", typeof(string));
		result.Columns.Add("extraHoursNight", typeof(string));
		result.Columns.Add("extraHoursNocturnal", typeof(string));
		result.Columns.Add("extraHoursUntilLimit", typeof(string));
		result.Columns.Add("extraHoursAfterLimit", typeof(string));
		result.Columns.Add("extraHoursOnDayOff", typeof(string));
		result.Columns.Add("extraHoursWorkOnHolidays", typeof(string));
		result.Columns.Add("extraHoursWorkOnSundays", typeof(string));
		result.Columns.Add("extraHoursWorkOnSaturdays", typeof(string));
		result.Columns.Add("extraHoursFirstExtraHourNight", typeof(string));
		result.Columns.Add("extraHoursSecondExtraHourNight", typeof(string));
		result.Columns.Add("extraHoursOnDayOffNight", typeof(string));
		result.Columns.Add("zones", typeof(string));
		result.Columns.Add("efectiveWorkHoursManual", typeof(bool));
		result.Columns.Add("efectiveWorkHoursManualValue", typeof(string));
		result.Columns.Add("efectiveHours", typeof(string));
		result.Columns.Add("fullEfectiveWorkHours", typeof(string));
		result.Columns.Add("closedToEmployees", typeof(bool));
		result.Columns.Add("observations", typeof(string));
		result.Columns.Add("diurnalWork", typeof(string));
		result.Columns.Add("hasVacations", typeof(string));
		result.Columns.Add("hasAbsences", typeof(string));
		result.Columns.Add("isDayOff", typeof(string));
		// The four summary tables take the detail schema, so the same positional argument list
		// used for result can be added to any of them unchanged.
		resultResumeAbsences = result.Clone();
		resultResumeAbsences.Rows.Clear();
		resultResumeExtraHours = result.Clone();
		resultResumeExtraHours.Rows.Clear();
		resultResumeDelays = result.Clone();
		resultResumeDelays.Rows.Clear();
		resultResumeFaults = result.Clone();
		resultResumeFaults.Rows.Clear();
		// The employee lists are also filled by position: id, number, name, department, HR number,
		// function and work-regime summary, in that order.
		selectedEmployees = new DataTable();
		selectedEmployees.Columns.Add("idEmployee", typeof(string));
		selectedEmployees.Columns.Add("number", typeof(int));
		selectedEmployees.Columns.Add("name", typeof(string));
		selectedEmployees.Columns.Add("depName", typeof(string));
		selectedEmployees.Columns.Add("rhEmployeeNumber", typeof(string));
		selectedEmployees.Columns.Add("function", typeof(string));
		selectedEmployees.Columns.Add("teleworkInfo", typeof(string));
		selectedEmployeesResumeAbsences = selectedEmployees.Clone();
		selectedEmployeesResumeAbsences.Rows.Clear();
		selectedEmployeesResumeExtraHours = selectedEmployees.Clone();
		selectedEmployeesResumeExtraHours.Rows.Clear();
		selectedEmployeesResumeDelays = selectedEmployees.Clone();
		selectedEmployeesResumeDelays.Rows.Clear();
		selectedEmployeesResumeFaults = selectedEmployees.Clone();
		selectedEmployeesResumeFaults.Rows.Clear();
		// Everything after this point is inside a catch-all. A failure for one employee stops the
		// rest of the loop, and the caller gets the rows added before the exception.
		try
		{
			// Zones are read only when showZones is set. The zones block later checks for a
			// non-null, non-empty list before using it.
			List<ZoneDto> listZones = null;
			if (showZones)
			{
				listZones = pLogic.CrudService.GetAll<ZoneDto>().ToList();
			}
			// The resume window is widened to whole weeks: it starts on the first day of
			// searchStart's month and steps back to the Monday on or before it. If that first day
			// is a Wednesday, the loop steps back two days.
			DateTime resumeSearchStart = new DateTime(searchStart.Year, searchStart.Month, 1);
			for (; resumeSearchStart.DayOfWeek != DayOfWeek.Monday; resumeSearchStart = resumeSearchStart.AddDays(-1.0))
			{
			}
			// The end moves to the last day of searchStop's month and then forward to the next
			// Sunday. If that last day is a Thursday, three days are added. The widened range
			// feeds the work-resume query and the work-regime summary, while day rows are later
			// limited back to searchStart..searchStop.
			DateTime resumeSearchStop = new DateTime(searchStop.Year, searchStop.Month, 1).AddMonths(1).AddDays(-1.0);
			while (resumeSearchStop.DayOfWeek != DayOfWeek.Sunday)
			{
				resumeSearchStop = resumeSearchStop.AddDays(1.0);
			}
			// One query for all selected employees over the widened range. Each employee's slice
			// is taken by filtering in memory below.
			List<WorkResumeAggregateDto> workResumeAggregate = pLogic.WorkResumeRepository.GetWorkResumeAggregate(selectedIdEmps, resumeSearchStart, resumeSearchStop);
			// Regimes come back sorted by StartDate. Only the active ones for the current employee
			// are passed to the presence summary.
			List<EmployeeWorkRegimeDto> workRegimes = pLogic.CrudService.GetByFilter<EmployeeWorkRegimeDto>(CrudFilter.In("IdEmployee", selectedIdEmps)).OrderBy((EmployeeWorkRegimeDto x) => x.StartDate).ToList();
			// Extra-hour records are selected by their Date column inside the exact search range
			// and sorted by date. The per-day breakdown further down matches them on
			// DateOfProccess instead, so a record whose two dates fall on different days appears
			// under its processing day.
			List<ExtraHourDto> allExtraHours = (from x in pLogic.CrudService.GetByFilters<ExtraHourDto>(new CrudFilter[2]
				{
					CrudFilter.In("IdEmployees", selectedIdEmps),
					CrudFilter.Between("Date", searchStart, searchStop)
				})
				orderby x.Date
				select x).ToList();
			// Hour-package resumes start at midnight on the first of searchStart's month, not at
			// searchStart. That way the month-to-date balance of the first reported day still
			// counts the earlier days of that month.
			List<HourPackageResumeDto> hourPackageResumeListDto = pLogic.HourPackageRepository.GetHourPackageResumeListDto(selectedIdEmps, new DateTime(searchStart.Year, searchStart.Month, 1, 0, 0, 0), searchStop);
			// All hour packages for the employees, newest first. The previous-month lookup takes
			// FirstOrDefault from this order, so when several packages share a month, the most
			// recent one supplies the balance.
			List<HourPackageDto> hourPackageList = pLogic.CrudService.GetByFilters<HourPackageDto>(new CrudFilter[1]
			{
				CrudFilter.In("IdEmployee", selectedIdEmps)
			}).OrderByDescending((HourPackageDto x) => x.Date).ToList();
			// Employees are processed in the order of selectedIdEmployees, and their rows are
			// appended in that order to every table.
			foreach (Guid idEmployees in selectedIdEmps)
			{
				// An id with no entry in the auxiliary employee list is skipped silently and
				// produces no rows in any table.
				EmployeeDto employeeDto = pLogic.AuxiliarTables.Employees.FirstOrDefault((EmployeeDto x) => x.IdEmployees == idEmployees);
				if (employeeDto == null)
				{
					continue;
				}
				string idEmployeeStr = idEmployees.ToString();
				List<ExtraHourDto> employeeExtraHours = null;
				// The extra-hours slice is built only when one of the three features that read it
				// is on. Otherwise it stays null, and those features are all off.
				if (getParamExtraHours || getResume || addExtraHoursParamToDescription)
				{
					employeeExtraHours = (from x in allExtraHours
						where x.IdEmployees == idEmployees
						select x).ToList();
				}
				// The schedule lookup covers the day before searchStart through the end of the day
				// after searchStop and is keyed by calendar date. It is used only for the expected
				// hours of filler days.
				Dictionary<DateTime, ScheduleDto> schedulesDictionary = pLogic.Core.GetSchedulesDictionary(idEmployees, searchStart.AddDays(-1.0), AppConstants.GetEndDay(searchStop.AddDays(1.0)));
				List<HourPackageResumeDto> employeeHourPackageResumes = (from x in hourPackageResumeListDto
					where x.IdEmployee == idEmployees
					select x).ToList();
				List<HourPackageDto> employeeHourPackages = (from x in hourPackageList
					where x.IdEmployee == idEmployees
					select x).ToList();
				// This slice still spans the widened week range. It goes whole to the work-regime
				// summary and is cut to the search range only when the day loop starts.
				List<WorkResumeAggregateDto> employeeWorkResumes = (from x in workResumeAggregate
					where x.WorkResume.IdEmployee == idEmployees
					select x).ToList();
				// These start from the employee record but are overwritten by each resume day's
				// aggregate data. The employee-list rows and any later filler rows therefore carry
				// the values of the last processed day, including its schedule name.
				int number = employeeDto.Number;
				string empName = employeeDto.Name ?? string.Empty;
				string empDepName = pLogic.AuxiliarTables.Departments.FirstOrDefault((DepartmentDto x) => x.IdDepartment == employeeDto.IdDepartment)?.Name ?? string.Empty;
				string rhEmpNumber = employeeDto.RhEmployeeNumber ?? string.Empty;
				string empScheduleInfo = string.Empty;
				// empFuncInfo is filled only in the getResume branch, so without it the function
				// column of every employee list stays empty.
				string empFuncInfo = string.Empty;
				string teleworkInfoResume = string.Empty;
				// fillerDay is the day cursor for filler rows. It starts at searchStart, fills
				// each gap before a work-resume date, then steps past that date. The gaps
				// therefore come out right only when the resumes arrive in ascending date order;
				// the list is not sorted here.
				DateTime fillerDay = searchStart;
				// The test uses the widened range. An employee whose resumes all fall in the
				// padding weeks still enters this block but adds no day rows.
				bool hasWorkResumes = employeeWorkResumes != null && employeeWorkResumes.Count > 0;
				if (hasWorkResumes)
				{
					// The three hour-package caps are in minutes and are applied to the previous
					// month's balance. A value of zero or less disables a cap, because each check
					// requires it to be positive.
					EmployeeParameterSettings employeeParametersDto = pLogic.Core.GetEmployeeParametersDto(employeeDto);
					int hourPackageMaxMonthPass = employeeParametersDto.HourPackageMaxMonthPass;
					int hourPackageMaxQuarterPass = employeeParametersDto.HourPackageMaxQuarterPass;
					int hourPackageYearTransitionMinutes = employeeParametersDto.HourPackageYearTransitionMinutes;
					// These flags record whether any shown day landed in the matching summary
					// table. They decide the employee's row in the four employee lists after the
					// day loop.
					bool hasExtraHoursDays = false;
					bool hasAbsencesDays = false;
					bool hasDelaysDays = false;
					bool hasFaultsDays = false;
					// The totals add up the HH:mm strings shown on each row, not the float hour
					// fields. They are written only to dtResume, and only when getResume is set.
					TimeSpan totalExpected = default(TimeSpan);
					TimeSpan totalEfective = default(TimeSpan);
					TimeSpan totalExtra = default(TimeSpan);
					// The summary gets the full week-padded resume list plus both the exact and
					// the widened bounds, and is then stored on every employee-list row for this
					// employee.
					teleworkInfoResume = EmployeeWorkRegimePresenceHelper.BuildWorkRegimePresenceSummary(employeeWorkResumes, (from x in workRegimes
						where x.IdEmployee == idEmployees && x.IsActive
						select x).ToList(), searchStart, searchStop, resumeSearchStart, resumeSearchStop);
					foreach (WorkResumeAggregateDto dayResume in (from x in employeeWorkResumes
						where x.WorkResume.Date >= searchStart && x.WorkResume.Date <= searchStop
						select x).ToList())
					{
						// The employee, department and schedule names come from the joined
						// aggregate, so each row reflects that day's data rather than the employee
						// record read earlier.
						number = dayResume.Employee.Number;
						empName = dayResume.Employee.Name;
						empDepName = dayResume.Department.Name;
						rhEmpNumber = dayResume.Employee.RhEmployeeNumber;
						empScheduleInfo = dayResume.Schedule?.Name ?? string.Empty;
						DateTime startOfDay = dayResume.WorkResume.StartOfDay;
						DateTime endOfDay = dayResume.WorkResume.EndOfDay;
						string movementsDetails = "";
						List<MovementAggregateDto> movements = null;
						// Movements are fetched day by day, with one repository call for each
						// resume day, and only when zones, origin tags or movement details need
						// them. Otherwise the list stays null.
						if (showZones || showMovementsOrigin || showMovementsDetails || showMovementsDetailsInObservations)
						{
							movements = pLogic.MovementRepository.GetAggregateList(new MovementAggregateFilter
							{
								EmployeeIds = new List<Guid> { idEmployees },
								StartDate = startOfDay,
								EndDate = endOfDay,
								OnlyTimeMovements = true
							});
						}
						// The fixed system texts are removed from each justification, and whatever
						// remains is appended with a trailing "; ". A movement whose text is only
						// one of those phrases adds nothing, while a free note such as "Forgot
						// badge" adds "Forgot badge; ".
						if ((showMovementsDetails || showMovementsDetailsInObservations) && movements != null && movements.Count > 0)
						{
							foreach (MovementAggregateDto movementAggregateDto in movements)
							{
								// The order of the Replace calls matters. The longer phrases that
								// contain "Mobile" are removed before the bare "Mobile", so no
								// leftover fragment stays behind.
								string justification = (movementAggregateDto.Movement.Justification ?? "").Replace("Marcação Mobile", "").Replace("Mobile (Offline)", "")
									.Replace("Mobile", "")
									.Replace("Saída automática de horário", "")
									.Replace("Marcação Automática", "")
									.Replace("Portal, Página de marcação", "")
									.Trim();
								if (justification != "")
								{
									movementsDetails = movementsDetails + justification + "; ";
								}
							}
						}
						DateTime date = dayResume.WorkResume.Date;
						// Filler rows for the days between the cursor and this resume's date are
						// emitted here, before the resume row, so the table stays in date order.
						if (pLogic.Parameters.ParametersDto.AllDaysInReports || pLogic.Parameters.ParametersDto.ShowExpectedHoursInAllReportDays)
						{
							while (fillerDay < date)
							{
								string dayExpectedHours = "";
								string dayAbsenceInfo = "";
								string absenceTextColor = "";
								string absenceBackColor = "";
								bool hasAbsences = false;
								bool hasVacations = false;
								// Expected hours are shown only when the day has a schedule entry,
								// the employee has a schedule that day, and the day is not a
								// holiday. In that case the absence lookup also uses the
								// schedule's day bounds instead of midnight to 23:59:59.
								if (pLogic.Parameters.ParametersDto.ShowExpectedHoursInAllReportDays)
								{
									DateTime dayStart = fillerDay.Date;
									DateTime dayEnd = dayStart.AddDays(1.0).AddSeconds(-1.0);
									if (schedulesDictionary.ContainsKey(fillerDay.Date) && schedulesDictionary[fillerDay.Date].EmployeeHasSchedule && !pLogic.Core.VerifyHolidays(fillerDay, idEmployeeStr))
									{
										ScheduleDto scheduleDto = schedulesDictionary[fillerDay.Date];
										dayExpectedHours = scheduleDto.MinWorkHours.ToString("HH:mm");
										dayStart = scheduleDto.StartOfDay;
										dayEnd = scheduleDto.EndOfDay;
									}
									// A separate absence query runs for each filler day.
									List<AbsenceWithReasonDto> absencesWithReasonListDto = pLogic.AbsenceRepository.GetAbsencesWithReasonListDto(new List<Guid>
									{
										Guid.Parse(idEmployeeStr)
									}, dayStart, dayEnd);
									if (absencesWithReasonListDto != null && absencesWithReasonListDto.Count > 0)
									{
										hasAbsences = true;
										// The colours come from the first absence returned, even
										// when several overlap the day.
										absenceBackColor = absencesWithReasonListDto[0].Reason.BackColor ?? "";
										absenceTextColor = absencesWithReasonListDto[0].Reason.TextColor ?? "";
										// Precedence is details, then code, then name only, then
										// the default text. This is the same order used for resume
										// days further down.
										if (showAbsenceDetails)
										{
											dayAbsenceInfo = AbsenceHelper.BuildAbsenceInfo(absencesWithReasonListDto, true);
										}
										else if (showAbsenceCode)
										{
											dayAbsenceInfo = AbsenceHelper.BuildAbsenceInfo(absencesWithReasonListDto, false, true);
										}
										else if (showAbsenceOnlyName)
										{
											dayAbsenceInfo = AbsenceHelper.BuildAbsenceInfo(absencesWithReasonListDto, false, false, true);
										}
										else
										{
											dayAbsenceInfo = AbsenceHelper.BuildAbsenceInfo(absencesWithReasonListDto);
										}
									}
									// Vacation is added to any absence text with " | ", or it
									// becomes the whole text when there is none.
									hasVacations = pLogic.Core.IsEmployeeOnVacations(idEmployeeStr, fillerDay, out _);
									if (hasVacations)
									{
										dayAbsenceInfo = ((dayAbsenceInfo.Trim() == "") ? Resx.Vacations : (dayAbsenceInfo + " | " + Resx.Vacations));
									}
								}
								// When only ShowExpectedHoursInAllReportDays is on, days with no
								// expected hours produce no row. The cursor still advances so the
								// loop ends.
								if (!pLogic.Parameters.ParametersDto.AllDaysInReports && dayExpectedHours == "")
								{
									fillerDay = fillerDay.AddDays(1.0);
									continue;
								}
								string textColor = string.Empty;
								string backColor = string.Empty;
								// Here the no-schedule description is used as the row text even on
								// days that have expected hours. The trailing filler loop after
								// the resume loop uses it only when expected hours are empty.
								string extraInfo = pLogic.Parameters.ParametersDto.DescriptionToAppearInDaysWithoutSchedule;
								// Colour precedence is absence, then vacation, then holiday (which
								// also appends the holiday label), then weekend. If any of these
								// checks throws, both colours are cleared and the row is still
								// added.
								if (pLogic.Parameters.ParametersDto.ShowAbsencesColor)
								{
									try
									{
										if (hasAbsences)
										{
											textColor = absenceTextColor;
											backColor = absenceBackColor;
										}
										else if (hasVacations)
										{
											backColor = pLogic.Parameters.ParametersDto.VacationsBackColor;
											textColor = pLogic.Parameters.ParametersDto.VacationsTextColor;
										}
										else if (pLogic.Core.VerifyHolidays(fillerDay, idEmployeeStr))
										{
											backColor = pLogic.Parameters.ParametersDto.HolidaysBackColor;
											textColor = pLogic.Parameters.ParametersDto.HolidaysTextColor;
											extraInfo = extraInfo + " - " + Resx.Holiday;
										}
										else if (BusinessCalendarHelper.IsWeekend(fillerDay))
										{
											backColor = pLogic.Parameters.ParametersDto.WeekendsBackColor;
											textColor = pLogic.Parameters.ParametersDto.WeekendsTextColor;
										}
									}
									catch
									{
										backColor = "";
										textColor = "";
									}
								}
								// Filler rows never have errors, so a role with OnlyIsDataBool set
								// gets no filler rows when OnlyShowToRolesOnlyIsDataDaysWithErrors
								// is on.
								if (!pLogic.EmployeeDetails.Role.OnlyIsDataBool || !pLogic.Parameters.ParametersDto.OnlyShowToRolesOnlyIsDataDaysWithErrors)
								{
									AddDefaultDayOffRow(result, idEmployeeStr, number, empName, empDepName, fillerDay, dayExpectedHours, extraInfo, dayAbsenceInfo, textColor, backColor, rhEmpNumber, empScheduleInfo, randomId, hasVacations, hasAbsences);
								}
								fillerDay = fillerDay.AddDays(1.0);
							}
						}
						// This steps the cursor past the resume date itself. It runs even when no
						// filler rows are wanted, which keeps the cursor aligned with the resume
						// days.
						fillerDay = fillerDay.AddDays(1.0);
						string idHoursPackageResume = string.Empty;
						// The weekday name and week number come from the shared calendar helper,
						// so filler and resume rows compute them the same way.
						string weekDayName = BusinessCalendarHelper.GetWeekDayName(date);
						int weekCalc = BusinessCalendarHelper.GetWeekCalc(date);
						string movEntry1 = string.Empty;
						string movExit1 = string.Empty;
						string movEntry2 = string.Empty;
						string movExit2 = string.Empty;
						string movEntry3 = string.Empty;
						string movExit3 = string.Empty;
						string movEntry4 = string.Empty;
						string movExit4 = string.Empty;
						string movEntry5 = string.Empty;
						string movExit5 = string.Empty;
						// An empty slot keeps this placeholder, the same value AddDefaultDayOffRow
						// writes, so consumers can compare against one fixed value.
						DateTime m1 = new DateTime(2000, 1, 1);
						DateTime m2 = new DateTime(2000, 1, 1);
						DateTime m3 = new DateTime(2000, 1, 1);
						DateTime m4 = new DateTime(2000, 1, 1);
						DateTime m5 = new DateTime(2000, 1, 1);
						DateTime m6 = new DateTime(2000, 1, 1);
						DateTime m7 = new DateTime(2000, 1, 1);
						DateTime m8 = new DateTime(2000, 1, 1);
						DateTime m9 = new DateTime(2000, 1, 1);
						DateTime m10 = new DateTime(2000, 1, 1);
						// Slots M1 to M10 hold up to ten punches. Odd slots are shown as entries
						// and even slots as exits, paired into columns 1 to 5. A slot counts as
						// present only when its year is after 2007, and each present slot goes
						// through the same three steps.
						if (dayResume.WorkResume.M1.Year > 2007)
						{
							m1 = dayResume.WorkResume.M1;
							movEntry1 = m1.DateTimeToStringOnlyHourAbbreviated();
							// The bound is midnight at the end of the row's date, so a punch at
							// 01:10 on the following day is shown with a trailing "*", and a punch
							// at exactly midnight is marked as well.
							if (m1 >= date.Date.AddDays(1.0))
							{
								movEntry1 += "*";
							}
							// The tag is looked up by exact timestamp in the movements loaded
							// above. Those are always loaded when this flag is set, because it is
							// part of the fetch condition.
							if (showMovementsOrigin)
							{
								movEntry1 += GetMovementLocation(movements, m1);
							}
						}
						if (dayResume.WorkResume.M2.Year > 2007)
						{
							m2 = dayResume.WorkResume.M2;
							movExit1 = m2.DateTimeToStringOnlyHourAbbreviated();
							if (m2 >= date.Date.AddDays(1.0))
							{
								movExit1 += "*";
							}
							if (showMovementsOrigin)
							{
								movExit1 += GetMovementLocation(movements, m2);
							}
						}
						if (dayResume.WorkResume.M3.Year > 2007)
						{
							m3 = dayResume.WorkResume.M3;
							movEntry2 = m3.DateTimeToStringOnlyHourAbbreviated();
							if (m3 >= date.Date.AddDays(1.0))
							{
								movEntry2 += "*";
							}
							if (showMovementsOrigin)
							{
								movEntry2 += GetMovementLocation(movements, m3);
							}
						}
						if (dayResume.WorkResume.M4.Year > 2007)
						{
							m4 = dayResume.WorkResume.M4;
							movExit2 = m4.DateTimeToStringOnlyHourAbbreviated();
							if (m4 >= date.Date.AddDays(1.0))
							{
								movExit2 += "*";
							}
							if (showMovementsOrigin)
							{
								movExit2 += GetMovementLocation(movements, m4);
							}
						}
						if (dayResume.WorkResume.M5.Year > 2007)
						{
							m5 = dayResume.WorkResume.M5;
							movEntry3 = m5.DateTimeToStringOnlyHourAbbreviated();
							if (m5 >= date.Date.AddDays(1.0))
							{
								movEntry3 += "*";
							}
							if (showMovementsOrigin)
							{
								movEntry3 += GetMovementLocation(movements, m5);
							}
						}
						if (dayResume.WorkResume.M6.Year > 2007)
						{
							m6 = dayResume.WorkResume.M6;
							movExit3 = m6.DateTimeToStringOnlyHourAbbreviated();
							if (m6 >= date.Date.AddDays(1.0))
							{
								movExit3 += "*";
							}
							if (showMovementsOrigin)
							{
								movExit3 += GetMovementLocation(movements, m6);
							}
						}
						if (dayResume.WorkResume.M7.Year > 2007)
						{
							m7 = dayResume.WorkResume.M7;
							movEntry4 = m7.DateTimeToStringOnlyHourAbbreviated();
							if (m7 >= date.Date.AddDays(1.0))
							{
								movEntry4 += "*";
							}
							if (showMovementsOrigin)
							{
								movEntry4 += GetMovementLocation(movements, m7);
							}
						}
						if (dayResume.WorkResume.M8.Year > 2007)
						{
							m8 = dayResume.WorkResume.M8;
							movExit4 = m8.DateTimeToStringOnlyHourAbbreviated();
							if (m8 >= date.Date.AddDays(1.0))
							{
								movExit4 += "*";
							}
							if (showMovementsOrigin)
							{
								movExit4 += GetMovementLocation(movements, m8);
							}
						}
						if (dayResume.WorkResume.M9.Year > 2007)
						{
							m9 = dayResume.WorkResume.M9;
							movEntry5 = m9.DateTimeToStringOnlyHourAbbreviated();
							if (m9 >= date.Date.AddDays(1.0))
							{
								movEntry5 += "*";
							}
							if (showMovementsOrigin)
							{
								movEntry5 += GetMovementLocation(movements, m9);
							}
						}
						if (dayResume.WorkResume.M10.Year > 2007)
						{
							m10 = dayResume.WorkResume.M10;
							movExit5 = m10.DateTimeToStringOnlyHourAbbreviated();
							if (m10 >= date.Date.AddDays(1.0))
							{
								movExit5 += "*";
							}
							if (showMovementsOrigin)
							{
								movExit5 += GetMovementLocation(movements, m10);
							}
						}
						// Expected hours come from the resume's minimum work hours. The two
						// effective-hour strings include a day part, so values past 24 hours stay
						// readable.
						string expectedHours = dayResume.WorkResume.MinWorkHours.DateTimeToStringOnlyHourAbbreviated();
						string fullEfectiveHours = dayResume.WorkResume.FullEfectiveWorkHours.DateTimeToStringOnlyHourAbbreviated(includeDays: true);
						// The FullEffectiveHours parameter chooses between full and regular
						// effective time. This value goes to the efectiveHoursOriginal column
						// whatever the manual override says.
						string efectiveHours = (pLogic.Parameters.ParametersDto.FullEffectiveHours ? fullEfectiveHours : dayResume.WorkResume.EfectiveWorkHours.DateTimeToStringOnlyHourAbbreviated(includeDays: true));
						bool efectiveWorkHoursManual = dayResume.WorkResume.EfectiveWorkHoursManual;
						string efectiveWorkHoursManualValue = dayResume.WorkResume.EfectiveWorkHoursManualValue.DateTimeToStringOnlyHourAbbreviated();
						// A manual effective value replaces the computed one in the efectiveHours
						// column, the HoursEfectiveWork float and the effective total.
						string efectiveHoursToUse = (efectiveWorkHoursManual ? efectiveWorkHoursManualValue : efectiveHours);
						string extraHoursToDisplay = dayResume.WorkResume.ExtraHoursToDisplay;
						// If the resume's extra hours are not approved as a whole, the display
						// restarts from "00:00" and is rebuilt only from the individually approved
						// extra-hour entries of that resume.
						if (!dayResume.WorkResume.ExtraHoursAproved)
						{
							extraHoursToDisplay = "00:00";
							List<WorkResumeExtraHourDto> workResumeExtraHoursListDto = pLogic.WorkResumeRepository.GetWorkResumeExtraHoursListDto(new List<Guid> { dayResume.WorkResume.IdWorkResume });
							if (workResumeExtraHoursListDto != null && workResumeExtraHoursListDto.Count > 0)
							{
								// The sum is kept as a time of day on today's date, and only its
								// Hour and Minute are read afterwards, so the base date drops out.
								// A sum of 24 hours or more keeps only the part past midnight:
								// 20:00 plus 05:00 shows 01:00.
								DateTime extraHoursSum = DateTime.Now.Date;
								foreach (WorkResumeExtraHourDto workResumeExtraHour in workResumeExtraHoursListDto)
								{
									if (workResumeExtraHour.ExtraHoursApproved)
									{
										DateTime extraHours = workResumeExtraHour.ExtraHours;
										// Only the hour, minute and second of each entry are
										// added, so any day part of an entry's ExtraHours is
										// ignored.
										extraHoursSum = extraHoursSum.AddHours(extraHours.Hour).AddMinutes(extraHours.Minute).AddSeconds(extraHours.Second);
									}
								}
								DateTime roundedExtraHours = extraHoursSum;
								// Rounding snaps the minutes to multiples of MinTimeForExtraHours,
								// either down or to the nearer step when RoundExtraHoursUp is set.
								// Exact multiples and whole hours are left unchanged, seconds
								// included.
								if (pLogic.Parameters.ParametersDto.RoundExtraHours)
								{
									int minTimeForExtraHours = Convert.ToInt32(pLogic.Parameters.ParametersDto.MinTimeForExtraHours);
									// intervals counts the steps in an hour. With 15 it is 4. A
									// value of 0 makes this division throw, which ends the whole
									// report through the outer catch. If 60 is not a multiple of
									// the step, minutes past the last full step are left
									// unrounded: with 25 there are 2 steps, and minutes 50 to 59
									// are never touched.
									int intervals = 60 / minTimeForExtraHours;
									for (int i = 0; i < intervals; i++)
									{
										// The first pass handles minutes strictly between 0 and
										// one step. With step 15 and minute 10, rounding up lands
										// on :15 because 10 is past the half step, and rounding
										// down lands on :00.
										if (i == 0)
										{
											if (roundedExtraHours.Minute > 0 && roundedExtraHours.Minute < minTimeForExtraHours)
											{
												if (pLogic.Parameters.ParametersDto.RoundExtraHoursUp)
												{
													double halfInterval = pLogic.Parameters.ParametersDto.MinTimeForExtraHours / 2;
													if (roundedExtraHours.Minute >= halfInterval)
													{
														roundedExtraHours = roundedExtraHours.AddMinutes(minTimeForExtraHours - roundedExtraHours.Minute);
														roundedExtraHours = roundedExtraHours.AddSeconds(-roundedExtraHours.Second);
													}
													else
													{
														roundedExtraHours = roundedExtraHours.AddMinutes(-roundedExtraHours.Minute);
														roundedExtraHours = roundedExtraHours.AddSeconds(-roundedExtraHours.Second);
													}
												}
												else
												{
													roundedExtraHours = roundedExtraHours.AddMinutes(-roundedExtraHours.Minute);
													roundedExtraHours = roundedExtraHours.AddSeconds(-roundedExtraHours.Second);
												}
											}
										}
										else
										{
											// Later passes act only on minutes strictly inside
											// step i. Once a value is snapped onto a boundary,
											// every following pass skips it, so at most one pass
											// changes it.
											if (roundedExtraHours.Minute <= minTimeForExtraHours * i || roundedExtraHours.Minute >= minTimeForExtraHours * (i + 1))
											{
												continue;
											}
											if (pLogic.Parameters.ParametersDto.RoundExtraHoursUp)
											{
												double halfInterval = pLogic.Parameters.ParametersDto.MinTimeForExtraHours / 2;
												// The offset into the step decides the direction.
												// With step 15 and minute 40, pass 2 sees an offset
												// of 10, so rounding up gives :45 and rounding down
												// gives :30. At minute 55 the up branch adds 5,
												// which carries into the next hour at :00.
												int minutesIntoInterval = roundedExtraHours.Minute - minTimeForExtraHours * i;
												if (minutesIntoInterval >= halfInterval)
												{
													roundedExtraHours = roundedExtraHours.AddMinutes(minTimeForExtraHours - minutesIntoInterval);
													roundedExtraHours = roundedExtraHours.AddSeconds(-roundedExtraHours.Second);
												}
												else
												{
													int currentMinute = roundedExtraHours.Minute;
													roundedExtraHours = roundedExtraHours.AddMinutes(minTimeForExtraHours * i - currentMinute);
													roundedExtraHours = roundedExtraHours.AddSeconds(-roundedExtraHours.Second);
												}
											}
											else
											{
												int currentMinute = roundedExtraHours.Minute;
												roundedExtraHours = roundedExtraHours.AddMinutes(minTimeForExtraHours * i - currentMinute);
												roundedExtraHours = roundedExtraHours.AddSeconds(-roundedExtraHours.Second);
											}
										}
									}
								}
								// Both parts are zero-padded to two digits, and the hour is at
								// most 23, so the value always has the HH:mm form that the total
								// parsing below expects.
								extraHoursToDisplay = ((roundedExtraHours.Hour >= 10) ? roundedExtraHours.Hour.ToString() : ("0" + roundedExtraHours.Hour.ToString())) + ":" + ((roundedExtraHours.Minute >= 10) ? roundedExtraHours.Minute.ToString() : ("0" + roundedExtraHours.Minute.ToString()));
							}
						}
						// The totals accept only strings in the exact hh:mm form. A value of 24
						// hours or more, or any other shape, adds nothing and raises no error.
						if (TimeSpan.TryParseExact(expectedHours, "hh\\:mm", CultureInfo.InvariantCulture, out var parsedExpected))
						{
							totalExpected += parsedExpected;
						}
						if (TimeSpan.TryParseExact(efectiveHoursToUse, "hh\\:mm", CultureInfo.InvariantCulture, out var parsedEfective))
						{
							totalEfective += parsedEfective;
						}
						if (TimeSpan.TryParseExact(extraHoursToDisplay, "hh\\:mm", CultureInfo.InvariantCulture, out var parsedExtra))
						{
							totalExtra += parsedExtra;
						}
						string extraHoursOriginalValue = dayResume.WorkResume.ExtraHours.DateTimeToStringOnlyHourAbbreviated(includeDays: true);
						string lateTime = dayResume.WorkResume.LateTime.DateTimeToStringOnlyHourAbbreviated();
						// The row description starts as the work-information name. Movement
						// details replace it when that flag is set, and the extra-hours summary
						// replaces either of them further down when
						// addExtraHoursParamToDescription is set, so the last one applied wins.
						string dayExtraInfo = dayResume.WorkInformation.Name;
						if (showMovementsDetailsInObservations)
						{
							dayExtraInfo = movementsDetails;
						}
						// Precedence is details, then code, then name only, otherwise the plain
						// description. The extra-hours option below can still rewrite this value.
						string absenceInfo = dayResume.WorkResume.AbsenceDescription;
						if (showAbsenceDetails)
						{
							absenceInfo = dayResume.WorkResume.AbsenceDescriptionDetails;
						}
						else if (showAbsenceCode)
						{
							absenceInfo = dayResume.WorkResume.AbsenceDescriptionCode;
						}
						else if (showAbsenceOnlyName)
						{
							absenceInfo = dayResume.WorkResume.AbsenceDescriptionOnlyName;
						}
						bool hasErrors = false;
						bool fault = dayResume.WorkResume.Fault;
						// Only a HasExceptions value of exactly 1 marks the row as having errors.
						// That flag drives the role filter, the faults table and the
						// missing-movements label.
						if (dayResume.WorkResume.HasExceptions == 1)
						{
							hasErrors = true;
						}
						float hoursExpectedWork = dayResume.WorkResume.HoursExpectedWork;
						// The float effective time follows the same manual-override choice as the
						// string columns.
						float hoursEfectiveWork = (efectiveWorkHoursManual ? dayResume.WorkResume.HoursEfectiveWorkManualValue : dayResume.WorkResume.HoursEfectiveWork);
						float hoursLateTime = dayResume.WorkResume.HoursLateTime;
						float hoursExtra = dayResume.WorkResume.HoursExtra;
						string rowTextColor = dayResume.WorkResume.TextColor;
						string rowBackColor = dayResume.WorkResume.BackColor;
						try
						{
							// HoursExtra is overwritten with total minutes parsed from the
							// displayed HH:mm value, so "01:30" becomes 90. Anything that fails to
							// parse, such as an empty string, gives 0.
							string[] extraHoursParts = extraHoursToDisplay.Split(':');
							hoursExtra = Convert.ToInt32(extraHoursParts[0]) * 60 + Convert.ToInt32(extraHoursParts[1]);
						}
						catch
						{
							hoursExtra = 0f;
						}
						// Every balance column defaults to "00:00" and keeps that value when no
						// package data applies to the day.
						string packageHoursMonthBefore = "00:00";
						string packageHoursBalanceDay = "00:00";
						string packageHoursBalanceMonth = "00:00";
						string packageHoursBalanceDayManual = "00:00";
						string packageHoursBalanceMonthAccumulated = "00:00";
						string packageHoursBalanceDayOriginal = "00:00";
						bool hourPackageApproved = false;
						bool justificationByEmployee = false;
						// The balance brought forward comes from the hour package stored for the
						// calendar month before the row's date.
						DateTime previousMonthDate = date.AddMonths(-1);
						int monthBeforeBalance = 0;
						List<HourPackageDto> monthBeforePackages = (from x in employeeHourPackages
							where x.Month == previousMonthDate.Month && x.Year == previousMonthDate.Year
							select x).ToList();
						if (monthBeforePackages.Count > 0)
						{
							// The balance is rounded to whole minutes before the caps. The caps
							// only lower positive balances, so a negative balance passes through
							// unchanged.
							monthBeforeBalance = (int)Math.Round(monthBeforePackages.FirstOrDefault()?.Balance ?? 0f);
							// The quarter cap applies only in months 1, 5 and 9. The monthly cap
							// applies every month, and the year-transition cap applies in January.
							// They run in this order, so the smallest active cap wins: 300 minutes
							// with a monthly cap of 120 and a January cap of 60 ends at 60 in
							// January.
							if (hourPackageMaxQuarterPass > 0 && (date.Month == 1 || date.Month == 5 || date.Month == 9) && monthBeforeBalance > hourPackageMaxQuarterPass)
							{
								monthBeforeBalance = hourPackageMaxQuarterPass;
							}
							if (monthBeforeBalance > hourPackageMaxMonthPass && hourPackageMaxMonthPass > 0)
							{
								monthBeforeBalance = hourPackageMaxMonthPass;
							}
							if (date.Month == 1 && monthBeforeBalance > hourPackageYearTransitionMinutes && hourPackageYearTransitionMinutes > 0)
							{
								monthBeforeBalance = hourPackageYearTransitionMinutes;
							}
							// Minutes become a signed H:mm text. The sign comes from TotalHours,
							// the hours are the truncated absolute value and the minutes the
							// absolute remainder, each padded to two digits. So -90 gives
							// "-01:30", -30 gives "-00:30" and 6000 gives "100:00". The same steps
							// are repeated for every balance below.
							TimeSpan balanceSpan = TimeSpan.FromMinutes(monthBeforeBalance);
							string balanceSign = "";
							if (balanceSpan.TotalHours < 0.0)
							{
								balanceSign = "-";
							}
							string balanceHours = ((int)balanceSpan.TotalHours).ToString().Replace("-", "");
							if (balanceHours.Length < 2)
							{
								balanceHours = "0" + balanceHours;
							}
							string balanceMinutes = balanceSpan.Minutes.ToString().Replace("-", "");
							if (balanceMinutes.Length < 2)
							{
								balanceMinutes = "0" + balanceMinutes;
							}
							packageHoursMonthBefore = $"{balanceSign}{balanceHours}:{balanceMinutes}";
						}
						// The month-to-date window runs from midnight on the first of the row's
						// month to 23:59:59 on the row's date. It counts only resumes that are
						// both approved and justified by the employee.
						List<HourPackageResumeDto> monthApprovedResumes = (from x in employeeHourPackageResumes
							where x.Date >= new DateTime(date.Year, date.Month, 1, 0, 0, 0) && x.Date <= date.Date.AddDays(1.0).AddSeconds(-1.0) && x.Approved && x.JustificationByEmployee
							select x).ToList();
						if (monthApprovedResumes.Count > 0)
						{
							int monthTotal = 0;
							// Each resume adds its manual total when marked manual, otherwise its
							// computed total, each rounded to whole minutes. If nothing qualifies,
							// both month columns stay "00:00" even when a balance was brought
							// forward.
							for (int j = 0; j < monthApprovedResumes.Count; j++)
							{
								HourPackageResumeDto hourPackageResumeDto = monthApprovedResumes[j];
								if (hourPackageResumeDto.Manual)
								{
									monthTotal += (int)Math.Round(hourPackageResumeDto.TotalManual);
								}
								else
								{
									monthTotal += (int)Math.Round(hourPackageResumeDto.Total);
								}
							}
							TimeSpan balanceSpan = TimeSpan.FromMinutes(monthTotal);
							string balanceSign = "";
							if (balanceSpan.TotalHours < 0.0)
							{
								balanceSign = "-";
							}
							string balanceHours = ((int)balanceSpan.TotalHours).ToString().Replace("-", "");
							if (balanceHours.Length < 2)
							{
								balanceHours = "0" + balanceHours;
							}
							string balanceMinutes = balanceSpan.Minutes.ToString().Replace("-", "");
							if (balanceMinutes.Length < 2)
							{
								balanceMinutes = "0" + balanceMinutes;
							}
							packageHoursBalanceMonth = $"{balanceSign}{balanceHours}:{balanceMinutes}";
							// The accumulated balance is the month-to-date sum plus the capped
							// balance brought forward. With 45 minutes this month and 120 brought
							// forward, it shows "02:45".
							monthTotal += monthBeforeBalance;
							balanceSpan = TimeSpan.FromMinutes(monthTotal);
							balanceSign = "";
							if (balanceSpan.TotalHours < 0.0)
							{
								balanceSign = "-";
							}
							balanceHours = ((int)balanceSpan.TotalHours).ToString().Replace("-", "");
							if (balanceHours.Length < 2)
							{
								balanceHours = "0" + balanceHours;
							}
							balanceMinutes = balanceSpan.Minutes.ToString().Replace("-", "");
							if (balanceMinutes.Length < 2)
							{
								balanceMinutes = "0" + balanceMinutes;
							}
							packageHoursBalanceMonthAccumulated = $"{balanceSign}{balanceHours}:{balanceMinutes}";
						}
						// Only the first resume matching the row's day, month and year is used.
						HourPackageResumeDto dayPackageResume = employeeHourPackageResumes.FirstOrDefault((HourPackageResumeDto x) => x.Day == date.Day && x.Month == date.Month && x.Year == date.Year);
						if (dayPackageResume != null)
						{
							idHoursPackageResume = dayPackageResume.IdHoursPackageResume.ToString();
							hourPackageApproved = dayPackageResume.Approved;
							justificationByEmployee = dayPackageResume.JustificationByEmployee;
							// The original and manual day balances are always shown once a resume
							// exists for the day.
							TimeSpan balanceSpan = TimeSpan.FromMinutes((int)Math.Round(dayPackageResume.Total));
							string balanceSign = "";
							if (balanceSpan.TotalHours < 0.0)
							{
								balanceSign = "-";
							}
							string balanceHours = ((int)balanceSpan.TotalHours).ToString().Replace("-", "");
							if (balanceHours.Length < 2)
							{
								balanceHours = "0" + balanceHours;
							}
							string balanceMinutes = balanceSpan.Minutes.ToString().Replace("-", "");
							if (balanceMinutes.Length < 2)
							{
								balanceMinutes = "0" + balanceMinutes;
							}
							packageHoursBalanceDayOriginal = $"{balanceSign}{balanceHours}:{balanceMinutes}";
							balanceSpan = TimeSpan.FromMinutes((int)Math.Round(dayPackageResume.TotalManual));
							balanceSign = "";
							if (balanceSpan.TotalHours < 0.0)
							{
								balanceSign = "-";
							}
							balanceHours = ((int)balanceSpan.TotalHours).ToString().Replace("-", "");
							if (balanceHours.Length < 2)
							{
								balanceHours = "0" + balanceHours;
							}
							balanceMinutes = balanceSpan.Minutes.ToString().Replace("-", "");
							if (balanceMinutes.Length < 2)
							{
								balanceMinutes = "0" + balanceMinutes;
							}
							packageHoursBalanceDayManual = $"{balanceSign}{balanceHours}:{balanceMinutes}";
							// The effective day balance is filled only when the resume is approved
							// and justified by the employee. It then takes the manual or the
							// computed value according to the Manual flag.
							if (dayPackageResume.Approved && dayPackageResume.JustificationByEmployee)
							{
								if (dayPackageResume.Manual)
								{
									packageHoursBalanceDay = packageHoursBalanceDayManual;
								}
								else
								{
									packageHoursBalanceDay = packageHoursBalanceDayOriginal;
								}
							}
						}
						// Night work uses a plain HH:mm format, unlike the abbreviated helper used
						// for the other durations.
						string nightWork = dayResume.WorkResume.NightWork.ToString("HH:mm");
						string extraHoursManualValue = dayResume.WorkResume.ExtraHoursManualValue.DateTimeToStringOnlyHourAbbreviated();
						bool systemAbsencesDeleted = dayResume.WorkResume.SystemAbsencesDeleted;
						bool closed = dayResume.WorkResume.Closed;
						bool closedToEmployees = dayResume.WorkResume.ClosedToEmployees;
						string observations = dayResume.WorkResume.Observations;
						// In HH:mm mode every extra-hour breakdown column starts at "00:00";
						// otherwise it starts empty. A column keeps that start value unless an
						// entry of its type exists for the day.
						string extraHoursDefault = (paramExtraHoursFormatHHmm ? "00:00" : "");
						string extraHoursFirstExtraHour = (paramExtraHoursFormatHHmm ? "00:00" : "");
						string extraHoursSecondExtraHour = (paramExtraHoursFormatHHmm ? "00:00" : "");
						string extraHoursThirdExtraHour = (paramExtraHoursFormatHHmm ? "00:00" : "");
						string extraHoursSaturdays = (paramExtraHoursFormatHHmm ? "00:00" : "");
						string extraHoursSundays = (paramExtraHoursFormatHHmm ? "00:00" : "");
						string extraHoursHolidays = (paramExtraHoursFormatHHmm ? "00:00" : "");
						string extraHoursDay = (paramExtraHoursFormatHHmm ? "00:00" : "");
						string extraHoursNight = (paramExtraHoursFormatHHmm ? "00:00" : "");
						string extraHoursNocturnal = (paramExtraHoursFormatHHmm ? "00:00" : "");
						string extraHoursUntilLimit = (paramExtraHoursFormatHHmm ? "00:00" : "");
						string extraHoursAfterLimit = (paramExtraHoursFormatHHmm ? "00:00" : "");
						string extraHoursOnDayOff = (paramExtraHoursFormatHHmm ? "00:00" : "");
						string extraHoursWorkOnHolidays = (paramExtraHoursFormatHHmm ? "00:00" : "");
						string extraHoursWorkOnSundays = (paramExtraHoursFormatHHmm ? "00:00" : "");
						string extraHoursWorkOnSaturdays = (paramExtraHoursFormatHHmm ? "00:00" : "");
						string extraHoursFirstExtraHourNight = (paramExtraHoursFormatHHmm ? "00:00" : "");
						string extraHoursSecondExtraHourNight = (paramExtraHoursFormatHHmm ? "00:00" : "");
						string extraHoursOnDayOffNight = (paramExtraHoursFormatHHmm ? "00:00" : "");
						// Zone names are collected in movement order and joined with " | ".
						// Movements that already have a zone id are only looked up by name.
						string zones = "";
						if (showZones && movements != null && listZones != null && listZones.Count > 0)
						{
							string updateSql = "";
							foreach (MovementAggregateDto movementAggregate in movements)
							{
								// Zone ids are compared as strings, so a movement whose stored id
								// matches no loaded zone adds no name and is not recomputed.
								string idZones = movementAggregate.Movement.IdZones?.ToString() ?? "";
								string latitude = movementAggregate.Movement.Latitude?.ToString() ?? "";
								string longitude = movementAggregate.Movement.Longitude?.ToString() ?? "";
								if (!string.IsNullOrEmpty(idZones))
								{
									ZoneDto zoneDto = listZones.FirstOrDefault((ZoneDto z) => z.IdZones.ToString() == idZones);
									if (zoneDto != null)
									{
										zones += ((zones == "") ? zoneDto.Name : (" | " + zoneDto.Name));
									}
								}
								else
								{
									// Movements without a zone id are resolved from their
									// coordinates. Missing coordinates, or a coordinate stored as
									// "0", skip the movement.
									if (string.IsNullOrEmpty(latitude) || string.IsNullOrEmpty(longitude) || !(latitude != "0") || !(longitude != "0"))
									{
										continue;
									}
									// A result that parses as a Guid and names a loaded zone adds
									// that zone's name and queues an UPDATE storing it on the
									// movement. A Guid that matches no loaded zone queues nothing.
									string idZonesActual = pLogic.Core.CheckActualEmployeeZone(movementAggregate.Movement.IdEmployee.ToString(), latitude, longitude, show_only_if_exists: false);
									if (Guid.TryParse(idZonesActual, out var idZoneGuid))
									{
										ZoneDto actualZoneDto = listZones.FirstOrDefault((ZoneDto z) => z.IdZones.ToString() == idZonesActual);
										if (actualZoneDto != null)
										{
											zones += ((zones == "") ? actualZoneDto.Name : (" | " + actualZoneDto.Name));
											updateSql += $"UPDATE Moviments SET idZones = '{idZoneGuid}' WHERE idMoviments = '{movementAggregate.Movement.IdMoviments}'; ";
										}
									}
									else
									{
										// A result that is not a Guid queues an UPDATE that stores
										// Guid.Empty on the movement.
										updateSql += $"UPDATE Moviments SET idZones = '{Guid.Empty}' WHERE idMoviments = '{movementAggregate.Movement.IdMoviments}'; ";
									}
								}
							}
							// All queued statements for the day go to ExecuteCustom in a single
							// batch. This report therefore changes stored movements whenever
							// showZones is on.
							if (updateSql != "")
							{
								pLogic.ExecuteCustom(updateSql);
							}
						}
						// The per-type breakdown is filled only for days whose resume extra hours
						// are approved as a whole. The entries are matched on DateOfProccess
						// rather than Date.
						if (getParamExtraHours && employeeExtraHours != null && employeeExtraHours.Count > 0 && dayResume.WorkResume.ExtraHoursAproved)
						{
							List<ExtraHourDto> dayExtraHours = (from e in employeeExtraHours
								where e.DateOfProccess.Date == date.Date
								select e).ToList();
							if (dayExtraHours != null && dayExtraHours.Count > 0)
							{
								double dayOffTotal = 0.0;
								foreach (ExtraHourDto employeeExtraHourDto in dayExtraHours)
								{
									// Each quantity is multiplied by its type's factor, with 1.0
									// passed as the fallback. In decimal mode
									// Math.Round(...).ToString() uses the current culture, so the
									// decimal separator can differ from the invariant totals in
									// dtResume.
									double quantity = Conversions.GetDouble(employeeExtraHourDto.Quantity);
									quantity *= Conversions.GetDouble(pLogic.AuxiliarTables.TypeExtraHours.FirstOrDefault((TypeExtraHourDto x) => x.IdTypeExtraHours == employeeExtraHourDto.IdTypeExtraHours)?.Factor, 1.0);
									string quantityText = (paramExtraHoursFormatHHmm ? quantity.HoursToHourFormat() : Math.Round(quantity, 2).ToString());
									// Each type fills its own column. When a day has several
									// entries of one type, the last one overwrites the earlier
									// ones instead of adding to them.
									if (employeeExtraHourDto.IdTypeExtraHours == AppIdentifiers.idTypeExtraHoursDefault)
									{
										extraHoursDefault = quantityText;
									}
									else if (employeeExtraHourDto.IdTypeExtraHours == AppIdentifiers.idTypeExtraHoursFirstExtraHour)
									{
										extraHoursFirstExtraHour = quantityText;
									}
									else if (employeeExtraHourDto.IdTypeExtraHours == AppIdentifiers.idTypeExtraHoursSecondExtraHour)
									{
										extraHoursSecondExtraHour = quantityText;
									}
									else if (employeeExtraHourDto.IdTypeExtraHours == AppIdentifiers.idTypeExtraHoursThirdExtraHour)
									{
										extraHoursThirdExtraHour = quantityText;
									}
									else if (employeeExtraHourDto.IdTypeExtraHours == AppIdentifiers.idTypeExtraHoursSaturdays)
									{
										extraHoursSaturdays = quantityText;
										// With extraHoursSaturdaySundayHolidayHasDayOff set,
										// Saturday, Sunday and holiday quantities also add to the
										// day-off total. For example, 3 Sunday hours plus a 2-hour
										// day-off entry show 3 under Sundays and 5 under day off.
										if (extraHoursSaturdaySundayHolidayHasDayOff)
										{
											dayOffTotal += quantity;
										}
									}
									else if (employeeExtraHourDto.IdTypeExtraHours == AppIdentifiers.idTypeExtraHoursSundays)
									{
										extraHoursSundays = quantityText;
										if (extraHoursSaturdaySundayHolidayHasDayOff)
										{
											dayOffTotal += quantity;
										}
									}
									else if (employeeExtraHourDto.IdTypeExtraHours == AppIdentifiers.idTypeExtraHoursHolidays)
									{
										extraHoursHolidays = quantityText;
										if (extraHoursSaturdaySundayHolidayHasDayOff)
										{
											dayOffTotal += quantity;
										}
									}
									else if (employeeExtraHourDto.IdTypeExtraHours == AppIdentifiers.idTypeExtraHoursDay)
									{
										extraHoursDay = quantityText;
									}
									else if (employeeExtraHourDto.IdTypeExtraHours == AppIdentifiers.idTypeExtraHoursNight)
									{
										extraHoursNight = quantityText;
									}
									else if (employeeExtraHourDto.IdTypeExtraHours == AppIdentifiers.idTypeExtraHoursNocturnal)
									{
										extraHoursNocturnal = quantityText;
									}
									else if (employeeExtraHourDto.IdTypeExtraHours == AppIdentifiers.idTypeExtraHoursUntilLimit)
									{
										extraHoursUntilLimit = quantityText;
									}
									else if (employeeExtraHourDto.IdTypeExtraHours == AppIdentifiers.idTypeExtraHoursAfterLimit)
									{
										extraHoursAfterLimit = quantityText;
									}
									else if (employeeExtraHourDto.IdTypeExtraHours == AppIdentifiers.idTypeExtraHoursOnDayOff)
									{
										// The plain day-off type writes no column of its own and
										// reaches the report only through the summed day-off
										// column.
										dayOffTotal += quantity;
									}
									else if (employeeExtraHourDto.IdTypeExtraHours == AppIdentifiers.idTypeExtraHoursWorkOnHolidays)
									{
										extraHoursWorkOnHolidays = quantityText;
									}
									else if (employeeExtraHourDto.IdTypeExtraHours == AppIdentifiers.idTypeExtraHoursWorkOnSundays)
									{
										extraHoursWorkOnSundays = quantityText;
									}
									else if (employeeExtraHourDto.IdTypeExtraHours == AppIdentifiers.idTypeExtraHoursWorkOnSaturdays)
									{
										extraHoursWorkOnSaturdays = quantityText;
									}
									else if (employeeExtraHourDto.IdTypeExtraHours == AppIdentifiers.idTypeExtraHoursFirstExtraHourNight)
									{
										extraHoursFirstExtraHourNight = quantityText;
									}
									else if (employeeExtraHourDto.IdTypeExtraHours == AppIdentifiers.idTypeExtraHoursSecondExtraHourNight)
									{
										extraHoursSecondExtraHourNight = quantityText;
									}
									else if (employeeExtraHourDto.IdTypeExtraHours == AppIdentifiers.idTypeExtraHoursOnDayOffNight)
									{
										extraHoursOnDayOffNight = quantityText;
									}
								}
								// The day-off column is written whenever the day has any entries,
								// so it shows zero rather than its empty start value on days with
								// no day-off hours.
								extraHoursOnDayOff = (paramExtraHoursFormatHHmm ? dayOffTotal.HoursToHourFormat() : Math.Round(dayOffTotal, 2).ToString());
							}
						}
						if (addExtraHoursParamToDescription)
						{
							// The description is replaced by the day's characterized extra-hours
							// summary, or by an empty string when the formatter returns nothing.
							dayExtraInfo = AppendExtraHoursParamToDescription(string.Empty, employeeExtraHours, date, pLogic);
							// The absence text becomes the part of the code description before its
							// first '-', then " - ", then the plain description. If that code part
							// is blank, only the plain description is used.
							string absenceCode = dayResume.WorkResume.AbsenceDescriptionCode.Split('-')[0];
							absenceInfo = ((absenceCode.Trim().Length == 0) ? dayResume.WorkResume.AbsenceDescription : (absenceCode.Trim() + " - " + dayResume.WorkResume.AbsenceDescription));
						}
						// With colours off, every resume row is forced to black on white. Filler
						// rows still follow ShowAbsencesColor.
						if (!showColor)
						{
							rowTextColor = "Black";
							rowBackColor = "White";
						}
						// Daytime work is the full effective time minus night work, formatted
						// through the shared TimeSpan helper.
						TimeSpan fullEfectiveWorkHoursTimeSpan = dayResume.WorkResume.FullEfectiveWorkHoursTimeSpan;
						TimeSpan nightWorkTimeSpan = dayResume.WorkResume.NightWorkTimeSpan;
						TimeSpan diurnalWork = fullEfectiveWorkHoursTimeSpan - nightWorkTimeSpan;
						bool isOnVacancies = dayResume.WorkResume.IsOnVacancies;
						bool isOnAbsences = dayResume.WorkResume.IsOnAbsences;
						// For a role with OnlyIsDataBool and the errors-only parameter on, only
						// rows with errors are added. A hidden day also stays out of the four
						// summary tables and sets none of their flags.
						if (!pLogic.EmployeeDetails.Role.OnlyIsDataBool || !pLogic.Parameters.ParametersDto.OnlyShowToRolesOnlyIsDataDaysWithErrors || hasErrors)
						{
							// The values follow the column order of result exactly. exists is true
							// here, and the isDayOff column gets "S" only when the resume's
							// IdSchedule equals AppIdentifiers.idSchedules.
							result.Rows.Add(idEmployeeStr, number, empName, empDepName, date, date.DateTimeToStringToShowToUser(), weekDayName, weekCalc, movEntry1, movExit1, movEntry2, movExit2, movEntry3, movExit3, movEntry4, movExit4, movEntry5, movExit5, expectedHours, efectiveHours, extraHoursToDisplay, lateTime, dayExtraInfo, absenceInfo, hasErrors.ToString(), hoursExpectedWork, hoursEfectiveWork, hoursLateTime, hoursExtra, rowTextColor, rowBackColor, rhEmpNumber, empScheduleInfo, packageHoursMonthBefore, packageHoursBalanceDay, packageHoursBalanceMonth, packageHoursBalanceMonthAccumulated, dayResume.WorkResume.IdWorkResume.ToString(), m1, m2, m3, m4, m5, m6, m7, m8, m9, m10, startOfDay, endOfDay, nightWork, extraHoursOriginalValue, extraHoursManualValue, extraHoursToDisplay, dayResume.WorkResume.ExtraHoursAproved, packageHoursBalanceDayManual, idHoursPackageResume, packageHoursBalanceDayOriginal, hourPackageApproved, justificationByEmployee, systemAbsencesDeleted, closed, movementsDetails, true, fault, extraHoursDefault, extraHoursFirstExtraHour, extraHoursSecondExtraHour, extraHoursThirdExtraHour, extraHoursSaturdays, extraHoursSundays, extraHoursHolidays, extraHoursDay, extraHoursNight, extraHoursNocturnal, extraHoursUntilLimit, extraHoursAfterLimit, extraHoursOnDayOff, extraHoursWorkOnHolidays, extraHoursWorkOnSundays, extraHoursWorkOnSaturdays, extraHoursFirstExtraHourNight, extraHoursSecondExtraHourNight, extraHoursOnDayOffNight, zones, efectiveWorkHoursManual, efectiveWorkHoursManualValue, efectiveHoursToUse, fullEfectiveHours, closedToEmployees, observations, DateTimeHelper.TimeSpanToHourFormat(diurnalWork), isOnVacancies ? "S" : "N", isOnAbsences ? "S" : "N", (dayResume.WorkResume.IdSchedule == AppIdentifiers.idSchedules) ? "S" : "N");
							// Any displayed value other than the exact string "00:00" counts as an
							// extra-hours day, including an empty value carried over from the
							// resume.
							if (extraHoursToDisplay != "00:00")
							{
								hasExtraHoursDays = true;
								resultResumeExtraHours.Rows.Add(idEmployeeStr, number, empName, empDepName, date, date.DateTimeToStringToShowToUser(), weekDayName, weekCalc, movEntry1, movExit1, movEntry2, movExit2, movEntry3, movExit3, movEntry4, movExit4, movEntry5, movExit5, expectedHours, efectiveHours, extraHoursToDisplay, lateTime, dayExtraInfo, absenceInfo, hasErrors.ToString(), hoursExpectedWork, hoursEfectiveWork, hoursLateTime, hoursExtra, rowTextColor, rowBackColor, rhEmpNumber, empScheduleInfo, packageHoursMonthBefore, packageHoursBalanceDay, packageHoursBalanceMonth, packageHoursBalanceMonthAccumulated, dayResume.WorkResume.IdWorkResume.ToString(), m1, m2, m3, m4, m5, m6, m7, m8, m9, m10, startOfDay, endOfDay, nightWork, extraHoursOriginalValue, extraHoursManualValue, extraHoursToDisplay, dayResume.WorkResume.ExtraHoursAproved, packageHoursBalanceDayManual, idHoursPackageResume, packageHoursBalanceDayOriginal, hourPackageApproved, justificationByEmployee, systemAbsencesDeleted, closed, movementsDetails, true, fault, extraHoursDefault, extraHoursFirstExtraHour, extraHoursSecondExtraHour, extraHoursThirdExtraHour, extraHoursSaturdays, extraHoursSundays, extraHoursHolidays, extraHoursDay, extraHoursNight, extraHoursNocturnal, extraHoursUntilLimit, extraHoursAfterLimit, extraHoursOnDayOff, extraHoursWorkOnHolidays, extraHoursWorkOnSundays, extraHoursWorkOnSaturdays, extraHoursFirstExtraHourNight, extraHoursSecondExtraHourNight, extraHoursOnDayOffNight, zones, efectiveWorkHoursManual, efectiveWorkHoursManualValue, efectiveHoursToUse, fullEfectiveHours, closedToEmployees, observations, DateTimeHelper.TimeSpanToHourFormat(diurnalWork), isOnVacancies ? "S" : "N", isOnAbsences ? "S" : "N", (dayResume.WorkResume.IdSchedule == AppIdentifiers.idSchedules) ? "S" : "N");
							}
							if (dayResume.WorkResume.IsOnAbsences)
							{
								hasAbsencesDays = true;
								resultResumeAbsences.Rows.Add(idEmployeeStr, number, empName, empDepName, date, date.DateTimeToStringToShowToUser(), weekDayName, weekCalc, movEntry1, movExit1, movEntry2, movExit2, movEntry3, movExit3, movEntry4, movExit4, movEntry5, movExit5, expectedHours, efectiveHours, extraHoursToDisplay, lateTime, dayExtraInfo, absenceInfo, hasErrors.ToString(), hoursExpectedWork, hoursEfectiveWork, hoursLateTime, hoursExtra, rowTextColor, rowBackColor, rhEmpNumber, empScheduleInfo, packageHoursMonthBefore, packageHoursBalanceDay, packageHoursBalanceMonth, packageHoursBalanceMonthAccumulated, dayResume.WorkResume.IdWorkResume.ToString(), m1, m2, m3, m4, m5, m6, m7, m8, m9, m10, startOfDay, endOfDay, nightWork, extraHoursOriginalValue, extraHoursManualValue, extraHoursToDisplay, dayResume.WorkResume.ExtraHoursAproved, packageHoursBalanceDayManual, idHoursPackageResume, packageHoursBalanceDayOriginal, hourPackageApproved, justificationByEmployee, systemAbsencesDeleted, closed, movementsDetails, true, fault, extraHoursDefault, extraHoursFirstExtraHour, extraHoursSecondExtraHour, extraHoursThirdExtraHour, extraHoursSaturdays, extraHoursSundays, extraHoursHolidays, extraHoursDay, extraHoursNight, extraHoursNocturnal, extraHoursUntilLimit, extraHoursAfterLimit, extraHoursOnDayOff, extraHoursWorkOnHolidays, extraHoursWorkOnSundays, extraHoursWorkOnSaturdays, extraHoursFirstExtraHourNight, extraHoursSecondExtraHourNight, extraHoursOnDayOffNight, zones, efectiveWorkHoursManual, efectiveWorkHoursManualValue, efectiveHoursToUse, fullEfectiveHours, closedToEmployees, observations, DateTimeHelper.TimeSpanToHourFormat(diurnalWork), isOnVacancies ? "S" : "N", isOnAbsences ? "S" : "N", (dayResume.WorkResume.IdSchedule == AppIdentifiers.idSchedules) ? "S" : "N");
							}
							// This test relies on the duration helper writing zero lateness as
							// exactly "00:00".
							if (lateTime != "00:00")
							{
								hasDelaysDays = true;
								resultResumeDelays.Rows.Add(idEmployeeStr, number, empName, empDepName, date, date.DateTimeToStringToShowToUser(), weekDayName, weekCalc, movEntry1, movExit1, movEntry2, movExit2, movEntry3, movExit3, movEntry4, movExit4, movEntry5, movExit5, expectedHours, efectiveHours, extraHoursToDisplay, lateTime, dayExtraInfo, absenceInfo, hasErrors.ToString(), hoursExpectedWork, hoursEfectiveWork, hoursLateTime, hoursExtra, rowTextColor, rowBackColor, rhEmpNumber, empScheduleInfo, packageHoursMonthBefore, packageHoursBalanceDay, packageHoursBalanceMonth, packageHoursBalanceMonthAccumulated, dayResume.WorkResume.IdWorkResume.ToString(), m1, m2, m3, m4, m5, m6, m7, m8, m9, m10, startOfDay, endOfDay, nightWork, extraHoursOriginalValue, extraHoursManualValue, extraHoursToDisplay, dayResume.WorkResume.ExtraHoursAproved, packageHoursBalanceDayManual, idHoursPackageResume, packageHoursBalanceDayOriginal, hourPackageApproved, justificationByEmployee, systemAbsencesDeleted, closed, movementsDetails, true, fault, extraHoursDefault, extraHoursFirstExtraHour, extraHoursSecondExtraHour, extraHoursThirdExtraHour, extraHoursSaturdays, extraHoursSundays, extraHoursHolidays, extraHoursDay, extraHoursNight, extraHoursNocturnal, extraHoursUntilLimit, extraHoursAfterLimit, extraHoursOnDayOff, extraHoursWorkOnHolidays, extraHoursWorkOnSundays, extraHoursWorkOnSaturdays, extraHoursFirstExtraHourNight, extraHoursSecondExtraHourNight, extraHoursOnDayOffNight, zones, efectiveWorkHoursManual, efectiveWorkHoursManualValue, efectiveHoursToUse, fullEfectiveHours, closedToEmployees, observations, DateTimeHelper.TimeSpanToHourFormat(diurnalWork), isOnVacancies ? "S" : "N", isOnAbsences ? "S" : "N", (dayResume.WorkResume.IdSchedule == AppIdentifiers.idSchedules) ? "S" : "N");
							}
							if (hasErrors || fault || (includeLateOnFault && lateTime != "00:00"))
							{
								hasFaultsDays = true;
								// The missing-movements label is set after the other summary rows
								// were added, so only the faults copy of the row receives it.
								if (hasErrors && absenceInfo.Length <= 0)
								{
									absenceInfo = Resx.MissingMovements;
								}
								resultResumeFaults.Rows.Add(idEmployeeStr, number, empName, empDepName, date, date.DateTimeToStringToShowToUser(), weekDayName, weekCalc, movEntry1, movExit1, movEntry2, movExit2, movEntry3, movExit3, movEntry4, movExit4, movEntry5, movExit5, expectedHours, efectiveHours, extraHoursToDisplay, lateTime, dayExtraInfo, absenceInfo, hasErrors.ToString(), hoursExpectedWork, hoursEfectiveWork, hoursLateTime, hoursExtra, rowTextColor, rowBackColor, rhEmpNumber, empScheduleInfo, packageHoursMonthBefore, packageHoursBalanceDay, packageHoursBalanceMonth, packageHoursBalanceMonthAccumulated, dayResume.WorkResume.IdWorkResume.ToString(), m1, m2, m3, m4, m5, m6, m7, m8, m9, m10, startOfDay, endOfDay, nightWork, extraHoursOriginalValue, extraHoursManualValue, extraHoursToDisplay, dayResume.WorkResume.ExtraHoursAproved, packageHoursBalanceDayManual, idHoursPackageResume, packageHoursBalanceDayOriginal, hourPackageApproved, justificationByEmployee, systemAbsencesDeleted, closed, movementsDetails, true, fault, extraHoursDefault, extraHoursFirstExtraHour, extraHoursSecondExtraHour, extraHoursThirdExtraHour, extraHoursSaturdays, extraHoursSundays, extraHoursHolidays, extraHoursDay, extraHoursNight, extraHoursNocturnal, extraHoursUntilLimit, extraHoursAfterLimit, extraHoursOnDayOff, extraHoursWorkOnHolidays, extraHoursWorkOnSundays, extraHoursWorkOnSaturdays, extraHoursFirstExtraHourNight, extraHoursSecondExtraHourNight, extraHoursOnDayOffNight, zones, efectiveWorkHoursManual, efectiveWorkHoursManualValue, efectiveHoursToUse, fullEfectiveHours, closedToEmployees, observations, DateTimeHelper.TimeSpanToHourFormat(diurnalWork), isOnVacancies ? "S" : "N", isOnAbsences ? "S" : "N", (dayResume.WorkResume.IdSchedule == AppIdentifiers.idSchedules) ? "S" : "N");
							}
						}
					}
					// The function is the first career function whose period strictly contains the
					// current time, not the report range, and whose record can still be loaded.
					if (getResume)
					{
						List<EmployeeCareerFunctionDto> careerFunctions = pLogic.CrudService.GetByColumn<EmployeeCareerFunctionDto>(idEmployees, "IdEmployee");
						if (careerFunctions != null && careerFunctions.Count > 0)
						{
							DateTime now = DateTime.Now;
							foreach (EmployeeCareerFunctionDto employeeCareerFunctionDto in careerFunctions)
							{
								if (now <= employeeCareerFunctionDto.StartDate || !(now < employeeCareerFunctionDto.EndDate))
								{
									continue;
								}
								CareerFunctionDto careerFunctionDto = pLogic.CrudService.Get<CareerFunctionDto>(employeeCareerFunctionDto.IdCareerFunction);
								if (careerFunctionDto != null)
								{
									empFuncInfo = careerFunctionDto.Name;
									break;
								}
							}
						}
						// Only these totals are reset per employee. The expected, effective and
						// extra totals were summed in the day loop.
						double totalExtraHours1 = 0.0;
						double totalExtraHours2 = 0.0;
						double totalExtraHoursSunday = 0.0;
						double totalExtraHoursHoliday = 0.0;
						double totalNocturnal = 0.0;
						TimeSpan totalInjustified = default(TimeSpan);
						TimeSpan totalLate = default(TimeSpan);
						// Absences for the exact search range are split by reason. The fault
						// reason counts as unjustified time and the late reason as lateness, each
						// built from the absence's hours and minutes and later shown as decimal
						// hours, so 1h30 becomes "1.5".
						foreach (AbsenceWithReasonDto absenceWithReason in pLogic.AbsenceRepository.GetAbsencesWithReasonListDto(new List<Guid> { idEmployees }, searchStart, searchStop))
						{
							if (absenceWithReason.Reason.IdReasons == AppIdentifiers.idReasonsFault)
							{
								totalInjustified += new TimeSpan(absenceWithReason.Absence.Hours, absenceWithReason.Absence.Minutes, 0);
							}
							if (absenceWithReason.Reason.IdReasons == AppIdentifiers.idReasonsLate)
							{
								totalLate += new TimeSpan(absenceWithReason.Absence.Hours, absenceWithReason.Absence.Minutes, 0);
							}
						}
						if (employeeExtraHours != null && employeeExtraHours.Count > 0)
						{
							// Buckets are chosen by factor first: 0.5 goes to the first total and
							// 0.75 to the second. Only then does the type decide Sunday, holiday
							// or nocturnal. Entries matching none of these are left out. These
							// totals use EffectiveQuantity without the factor, unlike the per-day
							// breakdown.
							foreach (ExtraHourDto resumeExtraHourDto in employeeExtraHours)
							{
								double effectiveQuantity = Conversions.GetDouble(resumeExtraHourDto.EffectiveQuantity);
								double factor = Conversions.GetDouble(pLogic.AuxiliarTables.TypeExtraHours.FirstOrDefault((TypeExtraHourDto x) => x.IdTypeExtraHours == resumeExtraHourDto.IdTypeExtraHours)?.Factor, 1.0);
								if (factor == 0.5)
								{
									totalExtraHours1 += Math.Round(effectiveQuantity, 2);
								}
								else if (factor == 0.75)
								{
									totalExtraHours2 += Math.Round(effectiveQuantity, 2);
								}
								else if (resumeExtraHourDto.IdTypeExtraHours == AppIdentifiers.idTypeExtraHoursSundays)
								{
									totalExtraHoursSunday += Math.Round(effectiveQuantity, 2);
								}
								else if (resumeExtraHourDto.IdTypeExtraHours == AppIdentifiers.idTypeExtraHoursHolidays)
								{
									totalExtraHoursHoliday += Math.Round(effectiveQuantity, 2);
								}
								else if (resumeExtraHourDto.IdTypeExtraHours == AppIdentifiers.idTypeExtraHoursNocturnal)
								{
									totalNocturnal += Math.Round(effectiveQuantity, 2);
								}
							}
						}
						// The invariant "0.##" format drops trailing zeros, so 2.50 becomes "2.5"
						// and 3 becomes "3", with a dot whatever the current culture.
						dtResume.Rows.Add(idEmployeeStr, number, empName, empFuncInfo, empDepName, totalExtraHours1.ToString("0.##", CultureInfo.InvariantCulture), totalExtraHours2.ToString("0.##", CultureInfo.InvariantCulture), totalExtraHoursSunday.ToString("0.##", CultureInfo.InvariantCulture), totalExtraHoursHoliday.ToString("0.##", CultureInfo.InvariantCulture), totalNocturnal.ToString("0.##", CultureInfo.InvariantCulture), totalInjustified.TotalHours.ToString("0.##", CultureInfo.InvariantCulture), totalLate.TotalHours.ToString("0.##", CultureInfo.InvariantCulture), DateTimeHelper.TimeSpanToHourFormat(totalExpected), DateTimeHelper.TimeSpanToHourFormat(totalEfective), DateTimeHelper.TimeSpanToHourFormat(totalExtra));
					}
					// An employee appears in a summary list only when at least one of its shown
					// days went into the matching summary table.
					if (hasAbsencesDays)
					{
						selectedEmployeesResumeAbsences.Rows.Add(idEmployeeStr, number, empName, empDepName, rhEmpNumber, empFuncInfo, teleworkInfoResume);
					}
					if (hasExtraHoursDays)
					{
						selectedEmployeesResumeExtraHours.Rows.Add(idEmployeeStr, number, empName, empDepName, rhEmpNumber, empFuncInfo, teleworkInfoResume);
					}
					if (hasDelaysDays)
					{
						selectedEmployeesResumeDelays.Rows.Add(idEmployeeStr, number, empName, empDepName, rhEmpNumber, empFuncInfo, teleworkInfoResume);
					}
					if (hasFaultsDays)
					{
						selectedEmployeesResumeFaults.Rows.Add(idEmployeeStr, number, empName, empDepName, rhEmpNumber, empFuncInfo, teleworkInfoResume);
					}
				}
				// The trailing filler loop also runs for employees with no resumes. In that case
				// the cursor is still at searchStart and the whole range gets filler rows.
				if (pLogic.Parameters.ParametersDto.AllDaysInReports || pLogic.Parameters.ParametersDto.ShowExpectedHoursInAllReportDays)
				{
					// The loop stops before searchStop, so searchStop's own day gets a filler row
					// only when searchStop carries a time of day later than midnight.
					while (fillerDay < searchStop)
					{
						// When no resume set the number, the employee record is read again. An
						// employee whose number is still 0 gets no trailing filler rows, though
						// the cursor keeps moving.
						if (number == 0)
						{
							number = employeeDto.Number;
							empName = employeeDto.Name;
							empDepName = pLogic.AuxiliarTables.Departments.FirstOrDefault((DepartmentDto x) => x.IdDepartment == employeeDto.IdDepartment)?.Name ?? string.Empty;
						}
						if (number != 0)
						{
							string dayExpectedHours = "";
							string dayAbsenceInfo = "";
							string absenceTextColor = "";
							string absenceBackColor = "";
							bool hasAbsences = false;
							bool hasVacations = false;
							if (pLogic.Parameters.ParametersDto.ShowExpectedHoursInAllReportDays)
							{
								DateTime dayStart = fillerDay.Date;
								DateTime dayEnd = dayStart.AddDays(1.0).AddSeconds(-1.0);
								if (schedulesDictionary.ContainsKey(fillerDay.Date) && schedulesDictionary[fillerDay.Date].EmployeeHasSchedule && !pLogic.Core.VerifyHolidays(fillerDay, idEmployeeStr))
								{
									ScheduleDto scheduleDto = schedulesDictionary[fillerDay.Date];
									dayExpectedHours = scheduleDto.MinWorkHours.ToString("HH:mm");
									dayStart = scheduleDto.StartOfDay;
									dayEnd = scheduleDto.EndOfDay;
								}
								List<AbsenceWithReasonDto> absencesWithReasonListDto = pLogic.AbsenceRepository.GetAbsencesWithReasonListDto(new List<Guid> { idEmployees }, dayStart, dayEnd);
								if (absencesWithReasonListDto != null && absencesWithReasonListDto.Count > 0)
								{
									hasAbsences = true;
									// Unlike the first filler loop, a null Reason here leaves the
									// colours empty instead of throwing.
									absenceBackColor = absencesWithReasonListDto[0].Reason?.BackColor ?? "";
									absenceTextColor = absencesWithReasonListDto[0].Reason?.TextColor ?? "";
									if (showAbsenceDetails)
									{
										dayAbsenceInfo = AbsenceHelper.BuildAbsenceInfo(absencesWithReasonListDto, true);
									}
									else if (showAbsenceCode)
									{
										dayAbsenceInfo = AbsenceHelper.BuildAbsenceInfo(absencesWithReasonListDto, false, true);
									}
									else if (showAbsenceOnlyName)
									{
										dayAbsenceInfo = AbsenceHelper.BuildAbsenceInfo(absencesWithReasonListDto, false, false, true);
									}
									else
									{
										dayAbsenceInfo = AbsenceHelper.BuildAbsenceInfo(absencesWithReasonListDto);
									}
								}
								hasVacations = pLogic.Core.IsEmployeeOnVacations(idEmployeeStr, fillerDay, out _);
								if (hasVacations)
								{
									dayAbsenceInfo = ((dayAbsenceInfo.Trim() == "") ? Resx.Vacations : (dayAbsenceInfo + " | " + Resx.Vacations));
								}
							}
							// As in the first filler loop, when only expected hours are wanted,
							// days without them are skipped.
							if (!pLogic.Parameters.ParametersDto.AllDaysInReports && dayExpectedHours == "")
							{
								fillerDay = fillerDay.AddDays(1.0);
								continue;
							}
							string textColor = string.Empty;
							string backColor = string.Empty;
							// Here the no-schedule description is used only when the day has no
							// expected hours, so scheduled filler days get an empty description
							// unless the holiday label is added.
							string extraInfo = (string.IsNullOrEmpty(dayExpectedHours) ? pLogic.Parameters.ParametersDto.DescriptionToAppearInDaysWithoutSchedule : string.Empty);
							if (pLogic.Parameters.ParametersDto.ShowAbsencesColor)
							{
								try
								{
									if (hasAbsences)
									{
										textColor = absenceTextColor;
										backColor = absenceBackColor;
									}
									else if (hasVacations)
									{
										backColor = pLogic.Parameters.ParametersDto.VacationsBackColor;
										textColor = pLogic.Parameters.ParametersDto.VacationsTextColor;
									}
									else if (pLogic.Core.VerifyHolidays(fillerDay, idEmployeeStr))
									{
										backColor = pLogic.Parameters.ParametersDto.HolidaysBackColor;
										textColor = pLogic.Parameters.ParametersDto.HolidaysTextColor;
										extraInfo = extraInfo + " - " + Resx.Holiday;
									}
									else if (BusinessCalendarHelper.IsWeekend(fillerDay))
									{
										backColor = pLogic.Parameters.ParametersDto.WeekendsBackColor;
										textColor = pLogic.Parameters.ParametersDto.WeekendsTextColor;
									}
								}
								catch
								{
									backColor = "";
									textColor = "";
								}
							}
							// The role filter matches the first filler loop: restricted roles see
							// no filler rows when the errors-only parameter is on.
							if (!pLogic.EmployeeDetails.Role.OnlyIsDataBool || !pLogic.Parameters.ParametersDto.OnlyShowToRolesOnlyIsDataDaysWithErrors)
							{
								AddDefaultDayOffRow(result, idEmployeeStr, number, empName, empDepName, fillerDay, dayExpectedHours, extraInfo, dayAbsenceInfo, textColor, backColor, rhEmpNumber, empScheduleInfo, randomId, hasVacations, hasAbsences);
							}
						}
						fillerDay = fillerDay.AddDays(1.0);
					}
				}
				// An employee is listed only when it has resumes in the padded range and at least
				// one row of any kind, filler rows included, with its id in result.
				if (hasWorkResumes && result.Select("idEmployee = '" + idEmployeeStr + "'").Length != 0)
				{
					selectedEmployees.Rows.Add(idEmployeeStr, number, empName, empDepName, rhEmpNumber, empFuncInfo, teleworkInfoResume);
				}
			}
		}
		catch (Exception ex)
		{
			// The exception is logged with an empty message and not rethrown. The method then
			// returns whatever had been added to the tables so far.
			track.infrastructure.logging.AppLog.Log.Error("", ex);
		}
		// result was assigned before the try block, so the returned table is never null.
		return result;
	}

	/// <summary>
	/// Finds the movement row whose date column equals the punch time written to the millisecond
	/// and tags it. The table needs date, device and justification columns. A null table or no
	/// match gives an empty string, and when several rows match, the first one decides.
	/// </summary>
	public static string GetMovementLocation(DataTable dtMovements, DateTime movement)
	{
		string location = "";
		if (dtMovements != null)
		{
			DataRow[] rows = dtMovements.Select($"date = '{movement:yyyy-MM-dd HH:mm:ss.fff}'");
			if (rows != null && rows.Length != 0)
			{
				string device = rows[0]["device"].ToString();
				string justification = rows[0]["justification"].ToString();
				// The device is compared as text against AppIdentifiers.idDevices: any other
				// device gives "(T)". Otherwise the automatic-marking justification gives "(A)",
				// and everything else gives "(M)".
				if (device != AppIdentifiers.idDevices.ToString())
				{
					location = "(T)";
				}
				else if (justification == "Marcação Automática")
				{
					location = "(A)";
				}
				else
				{
					location = "(M)";
				}
			}
		}
		return location;
	}

	/// <summary>
	/// Same tagging rules as the DataTable overload, applied to the aggregates loaded for the day.
	/// Both timestamps are formatted to the millisecond, so a punch slot must match its movement
	/// exactly. A null justification counts as empty and falls through to "(M)".
	/// </summary>
	private static string GetMovementLocation(List<MovementAggregateDto> movementList, DateTime movementDate)
	{
		if (movementList == null)
		{
			return "";
		}
		MovementAggregateDto movementAggregateDto = movementList.FirstOrDefault((MovementAggregateDto m) => m.Movement.Date.ToString("yyyy-MM-dd HH:mm:ss.fff") == movementDate.ToString("yyyy-MM-dd HH:mm:ss.fff"));
		if (movementAggregateDto == null)
		{
			return "";
		}
		string device = movementAggregateDto.Movement.Device.ToString();
		string justification = movementAggregateDto.Movement.Justification ?? "";
		if (device != AppIdentifiers.idDevices.ToString())
		{
			return "(T)";
		}
		if (justification == "Marcação Automática")
		{
			return "(A)";
		}
		return "(M)";
	}

	/// <summary>
	/// Builds the characterized extra-hours summary for one day from the employee's entries and the
	/// extra-hour types. An empty summary returns baseText unchanged.
	/// </summary>
	private static string AppendExtraHoursParamToDescription(string baseText, List<ExtraHourDto> employeeExtraHours, DateTime dayDate, ILogicContext pLogic)
	{
		string summary = ExtraHoursCharacterizedSummaryFormatter.BuildForDay(employeeExtraHours, dayDate, pLogic.AuxiliarTables.TypeExtraHours);
		if (string.IsNullOrEmpty(summary))
		{
			return baseText;
		}
		// A non-blank baseText has trailing whitespace trimmed and gets the summary appended after
		// " | ". ConsultData passes an empty baseText, so it receives either the summary or an
		// empty string.
		if (!string.IsNullOrWhiteSpace(baseText))
		{
			return baseText.TrimEnd() + " | " + summary;
		}
		return summary;
	}

	/// <summary>
	/// Writes a filler row by column name, so its column order does not matter, but every column
	/// added to result must also be set here or it stays DBNull. Times and balances are empty, the
	/// numbers are zero and isDayOff is always "S".
	/// </summary>
	private static void AddDefaultDayOffRow(DataTable result, string idEmployee, int number, string name, string depName, DateTime date, string expectedHours, string extraInfo, string absenceInfo, string textColor, string backColor, string rhEmployeeNumber, string scheduleInfo, bool randomId, bool hasVacations, bool hasAbsences)
	{
		DataRow dataRow = result.NewRow();
		dataRow["idEmployee"] = idEmployee;
		dataRow["number"] = number;
		dataRow["name"] = name;
		dataRow["depName"] = depName;
		dataRow["date"] = date;
		dataRow["dateStr"] = date.DateTimeToStringToShowToUser();
		dataRow["weekDayName"] = BusinessCalendarHelper.GetWeekDayName(date);
		dataRow["weekCalc"] = BusinessCalendarHelper.GetWeekCalc(date);
		dataRow["movEntry1"] = string.Empty;
		dataRow["movExit1"] = string.Empty;
		dataRow["movEntry2"] = string.Empty;
		dataRow["movExit2"] = string.Empty;
		dataRow["movEntry3"] = string.Empty;
		dataRow["movExit3"] = string.Empty;
		dataRow["movEntry4"] = string.Empty;
		dataRow["movExit4"] = string.Empty;
		dataRow["movEntry5"] = string.Empty;
		dataRow["movExit5"] = string.Empty;
		dataRow["expectedHours"] = expectedHours;
		dataRow["efectiveHoursOriginal"] = string.Empty;
		dataRow["extraHours"] = string.Empty;
		dataRow["late"] = string.Empty;
		dataRow["extraInfo"] = extraInfo;
		dataRow["absenceInfo"] = absenceInfo;
		dataRow["hasErrors"] = "false";
		dataRow["HoursExpectedWork"] = 0f;
		dataRow["HoursEfectiveWork"] = 0f;
		dataRow["HoursLateTime"] = 0f;
		dataRow["HoursExtra"] = 0f;
		dataRow["textColor"] = textColor;
		dataRow["backColor"] = backColor;
		dataRow["rhEmployeeNumber"] = rhEmployeeNumber;
		dataRow["scheduleInfo"] = scheduleInfo;
		dataRow["packageHoursMonthBefore"] = string.Empty;
		dataRow["packageHoursBalanceDay"] = string.Empty;
		dataRow["packageHoursBalanceMonth"] = string.Empty;
		dataRow["packageHoursBalanceMonthAccumulated"] = string.Empty;
		// Without randomId every filler row shares the id "-1". With it, each row gets a fresh
		// Guid string, so the ids differ between calls too.
		dataRow["idWorkResume"] = ((!randomId) ? "-1" : Guid.NewGuid().ToString());
		dataRow["m1"] = new DateTime(2000, 1, 1);
		dataRow["m2"] = new DateTime(2000, 1, 1);
		dataRow["m3"] = new DateTime(2000, 1, 1);
		dataRow["m4"] = new DateTime(2000, 1, 1);
		dataRow["m5"] = new DateTime(2000, 1, 1);
		dataRow["m6"] = new DateTime(2000, 1, 1);
		dataRow["m7"] = new DateTime(2000, 1, 1);
		dataRow["m8"] = new DateTime(2000, 1, 1);
		dataRow["m9"] = new DateTime(2000, 1, 1);
		dataRow["m10"] = new DateTime(2000, 1, 1);
		// The day bounds use the same placeholder as the empty punch slots, not the real start and
		// end of the filler date.
		dataRow["startOfDay"] = new DateTime(2000, 1, 1);
		dataRow["endOfDay"] = new DateTime(2000, 1, 1);
		dataRow["nightWork"] = string.Empty;
		dataRow["extraHoursOriginalValue"] = string.Empty;
		dataRow["extraHoursManualValue"] = string.Empty;
		dataRow["extraHoursToDisplay"] = string.Empty;
		dataRow["extraHoursAproved"] = false;
		dataRow["packageHoursBalanceDayManual"] = string.Empty;
		dataRow["idHoursPackageResume"] = string.Empty;
		dataRow["packageHoursBalanceDayOriginal"] = string.Empty;
		dataRow["hourPackageApproved"] = false;
		dataRow["justificationByEmployee"] = false;
		dataRow["systemAbsencesDeleted"] = false;
		dataRow["closed"] = false;
		dataRow["movementsDetails"] = string.Empty;
		// exists is false so filler rows can be told apart from rows built from a stored work
		// resume.
		dataRow["exists"] = false;
		dataRow["faults"] = false;
		dataRow["extraHoursDefault"] = string.Empty;
		dataRow["extraHoursFirstExtraHour"] = string.Empty;
		dataRow["extraHoursSecondExtraHour"] = string.Empty;
		dataRow["extraHoursThirdExtraHour"] = string.Empty;
		dataRow["extraHoursSaturdays"] = string.Empty;
		dataRow["extraHoursSundays"] = string.Empty;
		dataRow["extraHoursHolidays"] = string.Empty;
		dataRow["extraHoursDay"] = string.Empty;
		dataRow["extraHoursNight"] = string.Empty;
		dataRow["extraHoursNocturnal"] = string.Empty;
		dataRow["extraHoursUntilLimit"] = string.Empty;
		dataRow["extraHoursAfterLimit"] = string.Empty;
		dataRow["extraHoursOnDayOff"] = string.Empty;
		dataRow["extraHoursWorkOnHolidays"] = string.Empty;
		dataRow["extraHoursWorkOnSundays"] = string.Empty;
		dataRow["extraHoursWorkOnSaturdays"] = string.Empty;
		dataRow["extraHoursFirstExtraHourNight"] = string.Empty;
		dataRow["extraHoursSecondExtraHourNight"] = string.Empty;
		dataRow["extraHoursOnDayOffNight"] = string.Empty;
		dataRow["zones"] = string.Empty;
		dataRow["efectiveWorkHoursManual"] = false;
		dataRow["efectiveWorkHoursManualValue"] = string.Empty;
		dataRow["efectiveHours"] = string.Empty;
		dataRow["fullEfectiveWorkHours"] = string.Empty;
		dataRow["closedToEmployees"] = false;
		dataRow["observations"] = string.Empty;
		dataRow["diurnalWork"] = string.Empty;
		// These two flags come from the vacation and absence checks made for the filler day. They
		// stay "N" when only AllDaysInReports produced the row.
		dataRow["hasVacations"] = (hasVacations ? "S" : "N");
		dataRow["hasAbsences"] = (hasAbsences ? "S" : "N");
		dataRow["isDayOff"] = "S";
		result.Rows.Add(dataRow);
	}

	/// <summary>
	/// Adds one detail row from string values, by column name. DataRow converts each string to its
	/// column's type on assignment, so values such as "2021-01-01 00:00:00" must be in a form the
	/// column accepts. Any failed assignment is logged, and no row is added.
	/// </summary>
	private static void AddRow(DataTable result, string idEmployee, int number, string name, string depName, string date, string dateStr, string weekDayName, string weekCalc, string movEntry1, string movExit1, string movEntry2, string movExit2, string movEntry3, string movExit3, string movEntry4, string movExit4, string movEntry5, string movExit5, string expectedHours, string efectiveHoursOriginal, string extraHours, string late, string extraInfo, string absenceInfo, string hasErrors, string hoursExpectedWork, string hoursEfectiveWork, string hoursLateTime, string hoursExtra, string textColor, string backColor, string rhEmployeeNumber, string scheduleInfo, string packageHoursMonthBefore, string packageHoursBalanceDay, string packageHoursBalanceMonth, string packageHoursBalanceMonthAccumulated, string idWorkResume, string m1 = "2021-01-01 00:00:00", string m2 = "2021-01-01 00:00:00", string m3 = "2021-01-01 00:00:00", string m4 = "2021-01-01 00:00:00", string m5 = "2021-01-01 00:00:00", string m6 = "2021-01-01 00:00:00", string m7 = "2021-01-01 00:00:00", string m8 = "2021-01-01 00:00:00", string m9 = "2021-01-01 00:00:00", string m10 = "2021-01-01 00:00:00", string startOfDay = "2021-01-01 00:00:00", string endOfDay = "2021-01-01 23:59:59", string nightWork = "", string extraHoursOriginalValue = "", string extraHoursManualValue = "", string packageHoursBalanceDayManual = "", string idHoursPackageResume = "", string packageHoursBalanceDayOriginal = "", string efectiveHours = "", string fullEfectiveWorkHours = "", bool closed = false, string movementsDetails = "", bool exists = false, bool faults = false, string extraHoursDefault = "", string extraHoursFirstExtraHour = "", string extraHoursSecondExtraHour = "", string extraHoursThirdExtraHour = "", string extraHoursSaturdays = "", string extraHoursSundays = "", string extraHoursHolidays = "", string extraHoursDay = "", string extraHoursNight = "", string extraHoursNocturnal = "", string extraHoursUntilLimit = "", string extraHoursAfterLimit = "", string extraHoursOnDayOff = "", string extraHoursWorkOnHolidays = "", string extraHoursWorkOnSundays = "", string extraHoursWorkOnSaturdays = "", string extraHoursFirstExtraHourNight = "", string extraHoursSecondExtraHourNight = "", string extraHoursOnDayOffNight = "", string zones = "", bool efectiveWorkHoursManual = false, string efectiveWorkHoursManualValue = "", bool closedToEmployees = false, string observations = "", string diurnalWork = "", string hasVacations = "N", string hasAbsences = "N", string isDayOff = "N", string extraHoursToDisplay = "", bool extraHoursAproved = false, bool hourPackageApproved = false, bool justificationByEmployee = false)
	{
		try
		{
			DataRow dataRow = result.NewRow();
			dataRow["idEmployee"] = idEmployee;
			dataRow["number"] = number;
			dataRow["name"] = name;
			dataRow["depName"] = depName;
			dataRow["date"] = date;
			dataRow["dateStr"] = dateStr;
			dataRow["weekDayName"] = weekDayName;
			dataRow["weekCalc"] = weekCalc;
			dataRow["movEntry1"] = movEntry1;
			dataRow["movExit1"] = movExit1;
			dataRow["movEntry2"] = movEntry2;
			dataRow["movExit2"] = movExit2;
			dataRow["movEntry3"] = movEntry3;
			dataRow["movExit3"] = movExit3;
			dataRow["movEntry4"] = movEntry4;
			dataRow["movExit4"] = movExit4;
			dataRow["movEntry5"] = movEntry5;
			dataRow["movExit5"] = movExit5;
			dataRow["expectedHours"] = expectedHours;
			dataRow["efectiveHoursOriginal"] = efectiveHoursOriginal;
			dataRow["extraHours"] = extraHours;
			dataRow["late"] = late;
			dataRow["extraInfo"] = extraInfo;
			dataRow["absenceInfo"] = absenceInfo;
			dataRow["hasErrors"] = hasErrors;
			dataRow["HoursExpectedWork"] = hoursExpectedWork;
			dataRow["HoursEfectiveWork"] = hoursEfectiveWork;
			dataRow["HoursLateTime"] = hoursLateTime;
			dataRow["HoursExtra"] = hoursExtra;
			dataRow["textColor"] = textColor;
			dataRow["backColor"] = backColor;
			dataRow["rhEmployeeNumber"] = rhEmployeeNumber;
			dataRow["scheduleInfo"] = scheduleInfo;
			dataRow["packageHoursMonthBefore"] = packageHoursMonthBefore;
			dataRow["packageHoursBalanceDay"] = packageHoursBalanceDay;
			dataRow["packageHoursBalanceMonth"] = packageHoursBalanceMonth;
			dataRow["packageHoursBalanceMonthAccumulated"] = packageHoursBalanceMonthAccumulated;
			dataRow["idWorkResume"] = idWorkResume;
			dataRow["m1"] = m1;
			dataRow["m2"] = m2;
			dataRow["m3"] = m3;
			dataRow["m4"] = m4;
			dataRow["m5"] = m5;
			dataRow["m6"] = m6;
			dataRow["m7"] = m7;
			dataRow["m8"] = m8;
			dataRow["m9"] = m9;
			dataRow["m10"] = m10;
			dataRow["startOfDay"] = startOfDay;
			dataRow["endOfDay"] = endOfDay;
			dataRow["nightWork"] = nightWork;
			dataRow["extraHoursOriginalValue"] = extraHoursOriginalValue;
			dataRow["extraHoursManualValue"] = extraHoursManualValue;
			dataRow["extraHoursToDisplay"] = extraHoursToDisplay;
			dataRow["extraHoursAproved"] = extraHoursAproved;
			dataRow["packageHoursBalanceDayManual"] = packageHoursBalanceDayManual;
			dataRow["idHoursPackageResume"] = idHoursPackageResume;
			dataRow["packageHoursBalanceDayOriginal"] = packageHoursBalanceDayOriginal;
			dataRow["hourPackageApproved"] = hourPackageApproved;
			dataRow["justificationByEmployee"] = justificationByEmployee;
			// This column is always false here, whatever the caller passes.
			dataRow["systemAbsencesDeleted"] = false;
			dataRow["closed"] = closed;
			dataRow["movementsDetails"] = movementsDetails;
			dataRow["exists"] = exists;
			dataRow["faults"] = faults;
			dataRow["extraHoursDefault"] = extraHoursDefault;
			dataRow["extraHoursFirstExtraHour"] = extraHoursFirstExtraHour;
			dataRow["extraHoursSecondExtraHour"] = extraHoursSecondExtraHour;
			dataRow["extraHoursThirdExtraHour"] = extraHoursThirdExtraHour;
			dataRow["extraHoursSaturdays"] = extraHoursSaturdays;
			dataRow["extraHoursSundays"] = extraHoursSundays;
			dataRow["extraHoursHolidays"] = extraHoursHolidays;
			dataRow["extraHoursDay"] = extraHoursDay;
			dataRow["extraHoursNight"] = extraHoursNight;
			dataRow["extraHoursNocturnal"] = extraHoursNocturnal;
			dataRow["extraHoursUntilLimit"] = extraHoursUntilLimit;
			dataRow["extraHoursAfterLimit"] = extraHoursAfterLimit;
			dataRow["extraHoursOnDayOff"] = extraHoursOnDayOff;
			dataRow["extraHoursWorkOnHolidays"] = extraHoursWorkOnHolidays;
			dataRow["extraHoursWorkOnSundays"] = extraHoursWorkOnSundays;
			dataRow["extraHoursWorkOnSaturdays"] = extraHoursWorkOnSaturdays;
			dataRow["extraHoursFirstExtraHourNight"] = extraHoursFirstExtraHourNight;
			dataRow["extraHoursSecondExtraHourNight"] = extraHoursSecondExtraHourNight;
			dataRow["extraHoursOnDayOffNight"] = extraHoursOnDayOffNight;
			dataRow["zones"] = zones;
			dataRow["efectiveWorkHoursManual"] = efectiveWorkHoursManual;
			dataRow["efectiveWorkHoursManualValue"] = efectiveWorkHoursManualValue;
			dataRow["efectiveHours"] = efectiveHours;
			dataRow["fullEfectiveWorkHours"] = fullEfectiveWorkHours;
			dataRow["closedToEmployees"] = closedToEmployees;
			dataRow["observations"] = observations;
			dataRow["diurnalWork"] = diurnalWork;
			dataRow["hasVacations"] = hasVacations;
			dataRow["hasAbsences"] = hasAbsences;
			dataRow["isDayOff"] = isDayOff;
			result.Rows.Add(dataRow);
		}
		catch (Exception ex)
		{
			// The message is logged together with the exception, and the partly built row is
			// dropped because it was never added to the table.
			track.infrastructure.logging.AppLog.Log.Error("Error " + ex.Message, ex);
		}
	}
}
