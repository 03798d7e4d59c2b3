/*
 * Fills the database with a portal demonstration dataset when the demo parameter is on, and stores
 * the day of the last run so later calls that day return early unless forced. Every row gets an
 * identifier from PortalDemoIds, built from a numeric slot and an index. Reference rows are
 * inserted only when absent, while date-bound rows are deleted by slot prefix and rewritten
 * relative to today. Ensure runs catalogue, rolling window, modules, statistics and consult pages
 * in that order, since later steps use rows and cleared slots from earlier ones. Every step
 * catches its own errors and adds to one shared failure count that Ensure returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using track.application.Interfaces;
using track.application.Models;
using track.domain;
using track.domain.Constants;
using track.domain.Entities;
using track.domain.Enums;

namespace track.application.Demo
{
    /// <summary>
    /// Builds the rolling demonstration dataset used on the portal.
    /// Identifier prefixes keep the generated data isolated while the catalogue and windows make every page reachable.
    /// </summary>
    public sealed class PortalDemoSeeder
    {
        /// <summary>
        /// Context that supplies the CRUD service, raw SQL execution, logging, employee details and
        /// the statistics core; every read and write in this class goes through it.
        /// </summary>
        private readonly ILogicContext _logic;
        /// <summary>
        /// Running count of failed inserts, deletes, updates and reads, shared by all steps of one
        /// run. Every catch block and every insert that reports false adds one, and Ensure returns
        /// the total.
        /// </summary>
        private int _failures;
        /// <summary>
        /// File-name prefix that marks an embedded demo photo and a picture or photo value written
        /// by this class. The character right after it separates male photos from the rest.
        /// </summary>
        private const string DemoPhotoPrefix = "demo-emp-";

        /// <summary>
        /// Only Ensure creates instances, one per run, so the failure count and the two movement
        /// indexes start from their initial values each time.
        /// </summary>
        private PortalDemoSeeder(ILogicContext logic)
        {
            _logic = logic;
        }

        /// <summary>Creates demonstration data once a day when Portal:UseDemo is active.</summary>
        /// <param name="force">True to rebuild immediately; false to skip when today already exists.</param>
        /// <returns>Failed UPSERT, delete or business registration count. Zero means no known failure.</returns>
        public static int Ensure(ILogicContext logic, bool force = false)
        {
            // A null context, missing parameters or the demo flag turned off all end here with
            // zero failures and no database writes.
            if (logic == null || logic.Parameters?.ParametersDto == null || !logic.Parameters.ParametersDto.PortalUseDemo)
            {
                return 0;
            }

            // Day key for the once-a-day check; the fixed yyyy-MM-dd form makes the ordinal
            // comparison with the stored text exact.
            string today = DateTime.Today.ToString("yyyy-MM-dd");
            // Without force, a second call on the same day does nothing. An unreadable or missing
            // date reads as empty and never equals today, so the seed runs.
            if (!force && string.Equals(ReadWindowDate(logic), today, StringComparison.Ordinal))
            {
                return 0;
            }

            PortalDemoSeeder seeder = new PortalDemoSeeder(logic);
            logic.Log.Info("Portal demo seed started.");
            // Order matters. The catalogue creates the departments, employees, devices and
            // schedules that later rows point at. The window clears slots 31, 42, 47 and 53, which
            // the modules then refill with plain inserts. Statistics run on the fresh window, and
            // the consult pages come last so they can keep or overwrite rows already present.
            seeder.SeedCatalog();
            seeder.SeedWindow();
            seeder.SeedModules();
            seeder.TryCalculateStatistics();
            seeder.SeedConsultPages();
            // The date is written after every step has returned, even when failures were counted,
            // so failed rows are not retried until the next day or a forced run. An exception that
            // escapes a step skips this line, and the next call seeds again.
            seeder.WriteWindowDate(today);
            logic.Log.Info(string.Format("Portal demo seed finished with {0} failed statements.", seeder._failures));
            return seeder._failures;
        }

        /// <summary>Reads the date of the last generated demo window.</summary>
        /// <returns>The stored date text, or an empty string when missing or unreadable.</returns>
        public static string ReadWindowDate(ILogicContext logic)
        {
            try
            {
                // The date lives in the parameter row whose Name column holds
                // PortalDemoWindowDate; only the first match is read.
                List<ParameterDto> parameters = logic.CrudService.GetByColumn<ParameterDto>("PortalDemoWindowDate", "Name");
                if (parameters == null || parameters.Count == 0)
                {
                    return string.Empty;
                }
                // A null Value is returned as empty, which Ensure treats as a day never seeded.
                return parameters[0].Value ?? string.Empty;
            }
            catch (Exception ex)
            {
                // The read error is logged but not counted, because this static method also runs
                // before any seeder exists. The empty result makes Ensure seed anew.
                logic.Log.Error("Portal demo could not read the window date.", ex);
                return string.Empty;
            }
        }

        private void WriteWindowDate(string today)
        {
            try
            {
                // Updates an existing parameter in place so repeated runs keep a single row; only
                // when none exists is a new one inserted under the fixed slot 59 identifier.
                List<ParameterDto> parameters = _logic.CrudService.GetByColumn<ParameterDto>("PortalDemoWindowDate", "Name");
                if (parameters != null && parameters.Count > 0)
                {
                    parameters[0].Value = today;
                    _logic.CrudService.Update(parameters[0]);
                    return;
                }
                // A refused insert goes through Insert and is counted as a failure, whereas an
                // exception from the lookup or the update is only logged below.
                Insert(new ParameterDto { IdParameters = PortalDemoIds.Id(59, 1), Name = "PortalDemoWindowDate", Value = today, DefaultValue = string.Empty });
            }
            catch (Exception ex)
            {
                _logic.Log.Error("Portal demo could not store the window date.", ex);
            }
        }

        /// <summary>
        /// Thirty display names, one per demo employee: index 1 to 30 reads position index minus
        /// one. DemoGender works from these first names, so changing a name can change the stored
        /// gender and the photo pool chosen for that employee.
        /// </summary>
        private static readonly string[] EmployeeNames =
        {
            "Ana Costa", "Bruno Silva", "Carla Mendes", "Diogo Pereira", "Eva Rodrigues", "Fábio Santos",
            "Gina Martins", "Hugo Ferreira", "Inês Almeida", "João Antunes", "Lara Sousa", "Miguel Teixeira",
            "Nuno Carvalho", "Olívia Ribeiro", "Paulo Gomes", "Rita Lopes", "Sara Pinto", "Tiago Correia",
            "Úrsula Dias", "Vasco Nunes", "Beatriz Rocha", "Carlos Vieira", "Daniela Cruz", "Eduardo Melo",
            "Filipa Neves", "Gonçalo Pires", "Helena Campos", "Ivo Barbosa", "Joana Freitas", "Luís Machado"
        };

        /// <summary>
        /// First names that DemoGender treats as female, compared without regard to case. Any first
        /// name not in this set gives gender 0.
        /// </summary>
        private static readonly HashSet<string> FemaleFirstNames = new HashSet<string>(
            new[]
            {
                "Ana", "Beatriz", "Carla", "Daniela", "Eva", "Filipa", "Gina", "Helena", "Inês", "Joana",
                "Lara", "Olívia", "Rita", "Sara", "Úrsula"
            },
            StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Order matters. Lists, schedules and profiles exist before employees point at them.
        /// Genders are aligned before photos are picked by gender. Duplicate numbers are repaired
        /// only after the demo employees, numbered 1000 to 1029, are in place.
        /// </summary>
        private void SeedCatalog()
        {
            SeedDepartments();
            SeedLists();
            SeedSchedulesAndProfiles();
            SeedEmployees();
            AlignDemoEmployeeGenders();
            DeactivateEmployeesOutsideDemo();
            RepairDuplicateEmployeeNumbers();
            SeedUsers();
            SeedDevicesAndZones();
            SeedAlertsAndTemplates();
            AssignMissingEmployeePhotos();
        }

        private void SeedDepartments()
        {
            // The three demo departments sit under the application's root department.
            // SeedEmployees spreads employees over them by index, and users, scales and vacancies
            // refer to them by index 1 to 3.
            InsertIfMissing(PortalDemoIds.Id(1, 1), new DepartmentDto
            {
                IdDepartment = PortalDemoIds.Id(1, 1),
                IdFather = AppIdentifiers.idDepartment,
                Name = "Administração",
                Code = "ADM",
                Description = "Departamento demo"
            });
            InsertIfMissing(PortalDemoIds.Id(1, 2), new DepartmentDto
            {
                IdDepartment = PortalDemoIds.Id(1, 2),
                IdFather = AppIdentifiers.idDepartment,
                Name = "Produção",
                Code = "PRO",
                Description = "Departamento demo"
            });
            InsertIfMissing(PortalDemoIds.Id(1, 3), new DepartmentDto
            {
                IdDepartment = PortalDemoIds.Id(1, 3),
                IdFather = AppIdentifiers.idDepartment,
                Name = "Logística",
                Code = "LOG",
                Description = "Departamento demo"
            });
        }

        private void SeedLists()
        {
            // Each pass adds the index-th entry of seven three-item lists. The nested conditionals
            // pick the name for index 1, index 2, and otherwise index 3.
            for (int index = 1; index <= 3; index++)
            {
                InsertIfMissing(PortalDemoIds.Id(3, index), new CityDto { IdCity = PortalDemoIds.Id(3, index), Name = index == 1 ? "Lisboa" : (index == 2 ? "Porto" : "Coimbra") });
                InsertIfMissing(PortalDemoIds.Id(11, index), new NationalityDto { IdNationality = PortalDemoIds.Id(11, index), Name = index == 1 ? "Portuguesa" : (index == 2 ? "Brasileira" : "Espanhola") });
                InsertIfMissing(PortalDemoIds.Id(5, index), new CostCenterDto { IdCostCenter = PortalDemoIds.Id(5, index), Name = "Centro " + index, Code = "CC" + index, Description = "Centro de custo demo" });
                InsertIfMissing(PortalDemoIds.Id(7, index), new ContractDto { IdContract = PortalDemoIds.Id(7, index), Name = index == 1 ? "Sem termo" : (index == 2 ? "Termo certo" : "Estágio"), ContractType = "Demo" });
                InsertIfMissing(PortalDemoIds.Id(8, index), new DocumentTypeDto { Id = PortalDemoIds.Id(8, index), Name = index == 1 ? "Cartão de cidadão" : (index == 2 ? "Passaporte" : "Carta de condução") });
                InsertIfMissing(PortalDemoIds.Id(9, index), new LeaveTypeDto { IdLeaveType = PortalDemoIds.Id(9, index), Name = index == 1 ? "Doença" : (index == 2 ? "Assuntos pessoais" : "Formação"), Category = "Demo" });
                InsertIfMissing(PortalDemoIds.Id(10, index), new MaterialRequestOptionDto { Id = PortalDemoIds.Id(10, index), Name = index == 1 ? "Farda" : (index == 2 ? "Calçado" : "Capacete"), Enable = true });
            }

            // Benefits and skills have four entries each; SeedEmployees hands out skills 1 to 4 in
            // rotation.
            for (int index = 1; index <= 4; index++)
            {
                InsertIfMissing(PortalDemoIds.Id(4, index), new BenefitDto { IdBenefit = PortalDemoIds.Id(4, index), Name = index == 1 ? "Seguro de saúde" : (index == 2 ? "Subsídio de refeição" : (index == 3 ? "Telemóvel" : "Viatura")), IsActive = true });
                InsertIfMissing(PortalDemoIds.Id(6, index), new SkillDto { IdSkill = PortalDemoIds.Id(6, index), Name = index == 1 ? "Empilhador" : (index == 2 ? "Primeiros socorros" : (index == 3 ? "Inglês" : "Soldadura")) });
            }

            // Durations and time windows use Clock, a time of day on a fixed base date, so only
            // the hour and minute carry meaning.
            InsertIfMissing(PortalDemoIds.Id(12, 1), new BreakTypeDto { IdBreakType = PortalDemoIds.Id(12, 1), Name = "Almoço", Description = "Pausa de almoço", DefaultDuration = Clock(1, 0) });
            InsertIfMissing(PortalDemoIds.Id(12, 2), new BreakTypeDto { IdBreakType = PortalDemoIds.Id(12, 2), Name = "Café", Description = "Pausa curta", DefaultDuration = Clock(0, 15) });
            // HE50 is the overtime type that SeedCharacterizedExtraHours records on the consult
            // page. HE100 covers the hours from midnight to 08:00 at factor 2.
            InsertIfMissing(PortalDemoIds.Id(13, 1), new TypeExtraHourDto { IdTypeExtraHours = PortalDemoIds.Id(13, 1), Code = "HE50", Description = "Hora extra 50%", Factor = 1.5m, IsByPeriod = true, StartTime = Clock(18, 0), EndTime = Clock(22, 0) });
            InsertIfMissing(PortalDemoIds.Id(13, 2), new TypeExtraHourDto { IdTypeExtraHours = PortalDemoIds.Id(13, 2), Code = "HE100", Description = "Hora extra 100%", Factor = 2, IsByPeriod = true, StartTime = Clock(0, 0), EndTime = Clock(8, 0) });
            // Reasons 1 to 3 are used by the three absences in SeedAbsences: sick leave,
            // unjustified absence and training.
            InsertIfMissing(PortalDemoIds.Id(14, 1), new ReasonDto { IdReasons = PortalDemoIds.Id(14, 1), Name = "Doença", Abbreviation = "DOE", Description = "Baixa médica", Code = "DOE" });
            InsertIfMissing(PortalDemoIds.Id(14, 2), new ReasonDto { IdReasons = PortalDemoIds.Id(14, 2), Name = "Falta injustificada", Abbreviation = "FI", Description = "Falta sem justificação", Code = "FI" });
            InsertIfMissing(PortalDemoIds.Id(14, 3), new ReasonDto { IdReasons = PortalDemoIds.Id(14, 3), Name = "Formação", Abbreviation = "FOR", Description = "Ausência por formação", Code = "FOR" });
        }

        private void SeedSchedulesAndProfiles()
        {
            // Morning schedule from 08:00 to 17:00, with entry accepted 07:00 to 10:00 and exit
            // 16:00 to 19:00. It is the weekday schedule of profile 1 and the schedule behind the
            // closed work days and the service scale.
            InsertIfMissing(PortalDemoIds.Id(19, 1), new ScheduleDto
            {
                IdSchedules = PortalDemoIds.Id(19, 1),
                Name = "Manhã demo",
                Abbreviation = "MAN",
                Code = "MAN",
                Enabled = true,
                AvailableToAllDepartments = true,
                EntryHour = Clock(8, 0),
                ExitHour = Clock(17, 0),
                StartEntryHour = Clock(7, 0),
                StopEntryHour = Clock(10, 0),
                StartExitHour = Clock(16, 0),
                StopExitHour = Clock(19, 0),
                MinWorkHours = Clock(8, 0),
                Color = "White",
                TextColor = "Black"
            });
            // Night schedule from 22:00 to 06:00 across midnight, matching the 22:05 entry and
            // next-day 06:30 exit that SeedClockings writes for night employees.
            InsertIfMissing(PortalDemoIds.Id(19, 2), new ScheduleDto
            {
                IdSchedules = PortalDemoIds.Id(19, 2),
                Name = "Noite demo",
                Abbreviation = "NOI",
                Code = "NOI",
                Enabled = true,
                CountAsNightHours = true,
                AvailableToAllDepartments = true,
                EntryHour = Clock(22, 0),
                ExitHour = Clock(6, 0),
                StartEntryHour = Clock(21, 0),
                StopEntryHour = Clock(23, 0),
                StartExitHour = Clock(5, 0),
                StopExitHour = Clock(8, 0),
                MinWorkHours = Clock(8, 0),
                Color = "Black",
                TextColor = "White"
            });
            // Profile 1 serves day employees and profile 2 serves employees 21 to 24. Both get
            // monthly plans below and a profile period in SeedEmployees.
            InsertIfMissing(PortalDemoIds.Id(20, 1), new ProfileDto
            {
                IdProfile = PortalDemoIds.Id(20, 1),
                Name = "Horário escritório",
                Description = "Perfil demo diurno",
                Code = "ESC",
                Enabled = true,
                AvailableToAllDepartments = true
            });
            InsertIfMissing(PortalDemoIds.Id(20, 2), new ProfileDto
            {
                IdProfile = PortalDemoIds.Id(20, 2),
                Name = "Horário noturno",
                Description = "Perfil demo noturno",
                Code = "NOT",
                Enabled = true,
                AvailableToAllDepartments = true
            });

            // Profile 1 gets the morning schedule on weekdays and profile 2 the night schedule.
            // The first argument also keeps their month-plan identifiers apart.
            SeedMonthPlan(1, PortalDemoIds.Id(20, 1), PortalDemoIds.Id(19, 1));
            SeedMonthPlan(2, PortalDemoIds.Id(20, 2), PortalDemoIds.Id(19, 2));
        }

        private void SeedMonthPlan(int profileIndex, Guid profileId, Guid scheduleId)
        {
            // First day of the previous month. AddMonths crosses the year, so in January this is
            // December of the year before.
            DateTime previous = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1).AddMonths(-1);
            // First pass covers the previous and the current month, the ones most pages show,
            // whichever year they fall in.
            for (int offset = 0; offset < 2; offset++)
            {
                DateTime month = previous.AddMonths(offset);
                // Stable identifiers per profile and month let InsertIfMissing skip months already
                // written on earlier days.
                Guid monthId = MonthPlanId(300, profileIndex, month.Year, month.Month);
                Guid assignmentId = MonthPlanId(400, profileIndex, month.Year, month.Month);
                MonthScheduleDto row = new MonthScheduleDto { IdMonthSchedules = monthId };
                // Day1 to Day31 are filled before the insert, so the stored row already carries
                // the weekday pattern.
                ApplyWeekdaySchedule(row, month.Year, month.Month, scheduleId);
                InsertIfMissing(monthId, row);
                InsertIfMissing(assignmentId, new ProfileMonthScheduleDto
                {
                    IdProfileMonthSchedules = assignmentId,
                    Year = month.Year,
                    Month = month.Month,
                    IdProfile = profileId,
                    IdMonthSchedules = monthId
                });
            }

            DateTime current = previous.AddMonths(1);
            // Second pass covers the rest of the current year and skips months written above. In
            // March, February and March are skipped, and January plus April to December are
            // written, 12 months in all. In January the previous month lies in last year, so only
            // January is skipped and 13 months result.
            for (int month = 1; month <= 12; month++)
            {
                if (previous.Year == DateTime.Today.Year && month == previous.Month) continue;
                if (current.Year == DateTime.Today.Year && month == current.Month) continue;

                // The year is always the current one here, unlike the first pass, which can reach
                // into the year before.
                int year = DateTime.Today.Year;
                Guid monthId = MonthPlanId(300, profileIndex, year, month);
                Guid assignmentId = MonthPlanId(400, profileIndex, year, month);
                MonthScheduleDto row = new MonthScheduleDto { IdMonthSchedules = monthId };
                ApplyWeekdaySchedule(row, year, month, scheduleId);
                InsertIfMissing(monthId, row);
                InsertIfMissing(assignmentId, new ProfileMonthScheduleDto
                {
                    IdProfileMonthSchedules = assignmentId,
                    Year = year,
                    Month = month,
                    IdProfile = profileId,
                    IdMonthSchedules = monthId
                });
            }
        }

        /// <summary>
        /// The slot 21 identifier of a month's plan row: the year in the thousands, then the range
        /// (300 month schedules, 400 assignments), 20 per profile and the month, so a month's rows
        /// are the same whichever loop or run writes them. Profile 1's month schedule of January
        /// 2026 is 2026321, profile 2's assignment of that month 2026441.
        /// </summary>
        private static Guid MonthPlanId(int range, int profileIndex, int year, int month)
        {
            // Within one year, month schedules take offsets 321 to 352 and assignments 421 to 452,
            // so the two ranges never overlap.
            return PortalDemoIds.Id(21, year * 1000 + range + profileIndex * 20 + month);
        }

        private void SeedEmployees()
        {
            // Employee 3 is the superior of every other demo employee, the evaluator in surveys
            // and the requester of schedule exchanges, so it gets no superior link of its own.
            Guid superiorId = PortalDemoIds.Id(2, 3);
            // Traits come from fixed index ranges. Employees 1 and 2 use approval type 1, 21 to 24
            // work nights, 25 and 26 are former employees and pensioners, 27 and 28 are disabled,
            // and 29 and 30 get no profile period.
            for (int index = 1; index <= 30; index++)
            {
                Guid id = PortalDemoIds.Id(2, index);
                bool night = index >= 21 && index <= 24;
                bool inactive = index >= 27 && index <= 28;
                bool station = index <= 2;
                // Departments and cost centres rotate 1, 2, 3 by index: employee 4 goes to
                // department 1 and employee 5 to department 2.
                Guid department = PortalDemoIds.Id(1, ((index - 1) % 3) + 1);
                // Employees 1 to 5 are born in the current month on days 5, 10, 15, 20 and 25, all
                // valid in every month. Their birthdays therefore always fall in the month being
                // viewed; the rest are born on day 15 of month 1.
                int month = index <= 5 ? DateTime.Today.Month : 1;
                int day = index <= 5 ? index * 5 : 15;
                // Numbers start at 1000 (999 plus index 1) and run to 1029. Birth years cycle
                // through 1980 to 1999 by index modulo 20, so index 20 gives 1980.
                EmployeeDto employee = new EmployeeDto
                {
                    IdEmployees = id,
                    Number = 999 + index,
                    Name = EmployeeNames[index - 1],
                    Gender = DemoGender(EmployeeNames[index - 1]),
                    IdDepartment = department,
                    IdProfile = night ? PortalDemoIds.Id(20, 2) : PortalDemoIds.Id(20, 1),
                    Enable = !inactive,
                    TypeOfApproval = station ? 1 : 0,
                    YearVacationDays = 22,
                    HasAccess = true,
                    OldEmployee = index >= 25 && index <= 26,
                    IsPensioner = index >= 25 && index <= 26,
                    IdCostCenter = PortalDemoIds.Id(5, ((index - 1) % 3) + 1),
                    DateBirthDecrypt = new DateTime(1980 + (index % 20), month, day),
                    PersonalEmailDecrypt = string.Format("demo{0}@example.com", 999 + index)
                };
                // Inserted only when absent, so an existing row keeps its stored fields. Gender
                // and the pensioner flag are applied again by later UPDATE statements.
                InsertIfMissing(id, employee);
                if (index != 3)
                {
                    InsertIfMissing(PortalDemoIds.Id(51, index), new EmployeeSuperiorDto { IdEmployeeSuperior = PortalDemoIds.Id(51, index), IdEmployees = id, IdEmployeesSuperior = superiorId, Level = 1, TypeOfLevel = "0123" });
                }
                // Indexes 29 and 30 get no profile period; every other employee holds one from a
                // year ago to two years ahead.
                if (index < 29)
                {
                    InsertIfMissing(PortalDemoIds.Id(22, index), new EmployeeProfileDto
                    {
                        IdEmployeeProfile = PortalDemoIds.Id(22, index),
                        IdEmployee = id,
                        IdProfile = employee.IdProfile.Value,
                        DataInit = DateTime.Today.AddYears(-1),
                        DataEnd = DateTime.Today.AddYears(2)
                    });
                }
                // Link identifiers are offset inside slot 51: 100 for cost centres, 200 for skills
                // and 300 for contracts. This keeps them clear of the superior links at offsets 1
                // to 30.
                InsertIfMissing(PortalDemoIds.Id(51, 100 + index), new EmployeeCostCenterDto { Id = PortalDemoIds.Id(51, 100 + index), IdEmployees = id, IdCostCenter = employee.IdCostCenter ?? PortalDemoIds.Id(5, 1) });
                // Skills rotate 1 to 4 by index, and each expires one year from today.
                InsertIfMissing(PortalDemoIds.Id(51, 200 + index), new EmployeeSkillDto { IdEmployeeSkill = PortalDemoIds.Id(51, 200 + index), IdEmployee = id, IdSkill = PortalDemoIds.Id(6, ((index - 1) % 4) + 1), DateEnd = DateTime.Today.AddYears(1) });
                // Employees 1 and 2 have fixed-term contracts and the rest open-ended ones. Only
                // employees 5 and 6 get end dates, 20 and 45 days ahead, so some contract end is
                // always near.
                InsertIfMissing(PortalDemoIds.Id(51, 300 + index), new EmployeeContractDto
                {
                    IdEmployeeContract = PortalDemoIds.Id(51, 300 + index),
                    IdEmployee = id,
                    IdContract = PortalDemoIds.Id(7, index <= 2 ? 2 : 1),
                    StartDate = DateTime.Today.AddYears(-2),
                    EndDate = index == 5 || index == 6 ? (DateTime?)DateTime.Today.AddDays(index == 5 ? 20 : 45) : null
                });
            }

            // Two unapproved data-change requests, for employees 4 and 5, give the approval page
            // pending entries.
            InsertIfMissing(PortalDemoIds.Id(55, 1), new EmployeeDataChangedDto { IdEmployeesDataChanged = PortalDemoIds.Id(55, 1), IdEmployees = PortalDemoIds.Id(2, 4), Name = "Address", OldValue = "Rua Antiga 1", Value = "Rua Nova 10", Approved = false, IdUsers = AppIdentifiers.idUsers });
            InsertIfMissing(PortalDemoIds.Id(55, 2), new EmployeeDataChangedDto { IdEmployeesDataChanged = PortalDemoIds.Id(55, 2), IdEmployees = PortalDemoIds.Id(2, 5), Name = "PersonalMobilePhone", OldValue = "910000000", Value = "920000000", Approved = false, IdUsers = AppIdentifiers.idUsers });
            // Employee 25 holds a valid proof of life and employee 26 an overdue one whose next
            // date was yesterday.
            InsertIfMissing(PortalDemoIds.Id(54, 1), new EmployeeProofOfLifeDto
            {
                Id = PortalDemoIds.Id(54, 1),
                IdEmployees = PortalDemoIds.Id(2, 25),
                DateProofOfLife = DateTime.Today.AddDays(-4),
                DateNextProofOfLife = DateTime.Today.AddMonths(6),
                DateRealProofOfLife = DateTime.Today.AddDays(-4),
                Notes = "Prova de vida em dia",
                Valid = true
            });
            InsertIfMissing(PortalDemoIds.Id(54, 2), new EmployeeProofOfLifeDto
            {
                Id = PortalDemoIds.Id(54, 2),
                IdEmployees = PortalDemoIds.Id(2, 26),
                DateProofOfLife = DateTime.Today.AddDays(-10),
                DateNextProofOfLife = DateTime.Today.AddDays(-1),
                DateRealProofOfLife = DateTime.Today.AddDays(-10),
                Notes = "Prova de vida em atraso",
                Valid = false
            });
            // InsertIfMissing leaves these two records with the dates of their first run, so they
            // are shifted to today's offsets on every run.
            RefreshPensionerProofOfLife();
        }

        private void RefreshPensionerProofOfLife()
        {
            Guid approvedEmployeeId = PortalDemoIds.Id(2, 25);
            Guid pendingEmployeeId = PortalDemoIds.Id(2, 26);
            Guid approvedRecordId = PortalDemoIds.Id(54, 1);
            Guid pendingRecordId = PortalDemoIds.Id(54, 2);
            // Dates are formatted yyyy-MM-dd, and the batch starts with SET DATEFORMAT ymd, so the
            // server reads them the same way whatever its language setting.
            string approvedDate = DateTime.Today.AddDays(-4).ToString("yyyy-MM-dd");
            string pendingDate = DateTime.Today.AddDays(-10).ToString("yyyy-MM-dd");
            string nextApprovedDate = DateTime.Today.AddMonths(6).ToString("yyyy-MM-dd");
            string nextPendingDate = DateTime.Today.AddDays(-1).ToString("yyyy-MM-dd");
            try
            {
                // One batch sets the pensioner flag on employees 25 and 26 and rewrites both
                // proof-of-life records. A failure anywhere in it counts once.
                _logic.ExecuteCustom(
                    "SET DATEFORMAT ymd; " +
                    string.Format("UPDATE [Employees] SET [isPensioner] = 1 WHERE [idEmployees] IN ('{0}', '{1}'); ", approvedEmployeeId, pendingEmployeeId) +
                    string.Format("UPDATE [EmployeesProofOfLife] SET [dateProofOfLife] = '{0}', [dateNextProofOfLife] = '{1}', [dateRealProofOfLife] = '{2}', [valid] = 1 WHERE [id] = '{3}'; ", approvedDate, nextApprovedDate, approvedDate, approvedRecordId) +
                    string.Format("UPDATE [EmployeesProofOfLife] SET [dateProofOfLife] = '{0}', [dateNextProofOfLife] = '{1}', [dateRealProofOfLife] = '{2}', [valid] = 0 WHERE [id] = '{3}';", pendingDate, nextPendingDate, pendingDate, pendingRecordId));
            }
            catch (Exception ex)
            {
                _failures++;
                _logic.Log.Error("Portal demo could not refresh pensioner proof of life.", ex);
            }
        }

        /// <summary>Infers the demo employee gender from the first name for profile-photo placement.</summary>
        /// <param name="fullName">Demo employee full name.</param>
        /// <returns>1 for a known female first name, otherwise 0.</returns>
        private static int DemoGender(string fullName)
        {
            // Splits on spaces and drops empty parts, so leading spaces are ignored. An empty name
            // gives an empty first name and gender 0.
            string firstName = (fullName.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).FirstOrDefault()) ?? string.Empty;
            return FemaleFirstNames.Contains(firstName) ? 1 : 0;
        }

        /// <summary>Checks whether the employee belongs to the versioned portal demonstration set.</summary>
        /// <param name="employeeId">Employee identifier.</param>
        /// <returns>True when its UUID uses the isolated employee slot prefix; otherwise false.</returns>
        private static bool IsDemoEmployee(Guid employeeId)
        {
            // Compares the identifier's text form with the slot 2 prefix, ignoring case.
            return employeeId.ToString().StartsWith(PortalDemoIds.Prefix(2), StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>Ensures seeded employees keep the gender used to select their profile-photo assets.</summary>
        private void AlignDemoEmployeeGenders()
        {
            // Applies the name-derived gender again to all 30 demo employees, because
            // InsertIfMissing never changes an existing row and the photo pool depends on gender.
            for (int index = 1; index <= 30; index++)
            {
                Guid employeeId = PortalDemoIds.Id(2, index);
                int gender = DemoGender(EmployeeNames[index - 1]);
                try
                {
                    // The ISNULL condition skips rows that already hold the right value. A null
                    // gender counts as 0, so a male employee stored with null is left as is.
                    _logic.ExecuteCustom(string.Format(
                        "UPDATE [Employees] SET [gender] = {0} WHERE [idEmployees] = '{1}' AND ISNULL([gender], 0) <> {2}",
                        gender,
                        employeeId,
                        gender));
                }
                catch (Exception ex)
                {
                    _failures++;
                    _logic.Log.Error(string.Format("Portal demo could not set the gender of employee {0}.", employeeId), ex);
                }
            }
        }

        /// <summary>
        /// Deactivates employees outside the seeded set, keeping the system employee active.
        /// </summary>
        private void DeactivateEmployeesOutsideDemo()
        {
            string demoPrefix = PortalDemoIds.Prefix(2);
            try
            {
                // Only enabled, undeleted rows are touched, and membership is decided by the
                // identifier's text prefix. Rows are disabled rather than deleted, so they return
                // once the flag is set back.
                _logic.ExecuteCustom(
                    "UPDATE [Employees] SET [enable] = 0 " +
                    "WHERE [deletedAt] IS NULL AND [enable] = 1 " +
                    string.Format("AND [idEmployees] <> '{0}' ", AppIdentifiers.idEmployee) +
                    "AND CAST([idEmployees] AS varchar(36)) NOT LIKE '" + demoPrefix + "%'");
            }
            catch (Exception ex)
            {
                _failures++;
                _logic.Log.Error("Portal demo could not deactivate employees outside the demo set.", ex);
            }
        }

        /// <summary>
        /// Assigns unique positive numbers to existing duplicates while keeping the first record untouched.
        /// </summary>
        private void RepairDuplicateEmployeeNumbers()
        {
            List<EmployeeDto> employees;
            try
            {
                // Reads every employee and drops nulls, empty identifiers and soft-deleted rows. A
                // read failure is counted and stops the repair.
                employees = _logic.CrudService.GetAll<EmployeeDto>()?
                    .Where(employee => employee != null && employee.IdEmployees != Guid.Empty && !employee.DeletedAt.HasValue)
                    .ToList() ?? new List<EmployeeDto>();
            }
            catch (Exception ex)
            {
                _failures++;
                _logic.Log.Error("Portal demo could not read employees to repair duplicate numbers.", ex);
                return;
            }

            // All numbers in use, zero and negatives included, are reserved so no replacement
            // repeats any of them.
            HashSet<int> usedNumbers = new HashSet<int>(employees.Select(employee => employee.Number));
            // Replacements start above the highest number: with 1000, 1000 and 1029 in use, the
            // first replacement is 1030. A highest number of zero or below starts the count at 1.
            int nextNumber = employees.Count == 0 ? 1 : employees.Max(employee => employee.Number) + 1;
            if (nextNumber < 1) nextNumber = 1;

            // Only positive numbers are grouped, so duplicate zeros or negatives stay as they are.
            // Groups of one pass through the inner loop without change.
            foreach (IGrouping<int, EmployeeDto> duplicateGroup in employees
                .Where(employee => employee.Number > 0)
                .GroupBy(employee => employee.Number))
            {
                // Within a group, non-demo employees sort first because false orders before true.
                // Ties go to the oldest creation date, with a missing date last, then to the
                // identifier. The first member keeps the number, so demo rows give way to existing
                // ones.
                List<EmployeeDto> duplicates = duplicateGroup
                    .OrderBy(employee => IsDemoEmployee(employee.IdEmployees))
                    .ThenBy(employee => employee.CreatedAt ?? DateTime.MaxValue)
                    .ThenBy(employee => employee.IdEmployees)
                    .ToList();

                // Index 0 keeps its number; every later member takes the next free one.
                for (int index = 1; index < duplicates.Count; index++)
                {
                    // Skips numbers already taken; the second test keeps the result at 1 or above.
                    while (usedNumbers.Contains(nextNumber) || nextNumber <= 0)
                    {
                        nextNumber++;
                    }

                    EmployeeDto employee = duplicates[index];
                    int number = nextNumber;
                    // The number is reserved before the UPDATE, so even a failed statement does
                    // not hand it out a second time.
                    usedNumbers.Add(number);
                    nextNumber++;

                    try
                    {
                        _logic.ExecuteCustom(string.Format(
                            "UPDATE [Employees] SET [number] = {0} WHERE [idEmployees] = '{1}'",
                            number,
                            employee.IdEmployees));
                        // The in-memory copy changes only after the UPDATE succeeds.
                        employee.Number = number;
                    }
                    catch (Exception ex)
                    {
                        _failures++;
                        _logic.Log.Error(string.Format("Portal demo could not change the duplicate number of employee {0}.", employee.IdEmployees), ex);
                    }
                }
            }
        }

        private void SeedUsers()
        {
            // The manager account is tied to employee 3, the demo superior, and the administration
            // account to employee 1. Each account gets one department link below.
            InsertIfMissing(PortalDemoIds.Id(23, 1), new UserDto { IdUsers = PortalDemoIds.Id(23, 1), Name = "Gestor demo", Username = "demo.gestor", Email = "demo.gestor@example.com", Password = "demo", Active = true, IdEmployees = PortalDemoIds.Id(2, 3) });
            InsertIfMissing(PortalDemoIds.Id(23, 2), new UserDto { IdUsers = PortalDemoIds.Id(23, 2), Name = "Administração demo", Username = "demo.admin", Email = "demo.admin@example.com", Password = "demo", Active = true, IdEmployees = PortalDemoIds.Id(2, 1) });
            InsertIfMissing(PortalDemoIds.Id(23, 11), new UserDepartmentDto { IdUsersDepartment = PortalDemoIds.Id(23, 11), IdUsers = PortalDemoIds.Id(23, 1), IdDepartment = PortalDemoIds.Id(1, 1) });
            InsertIfMissing(PortalDemoIds.Id(23, 12), new UserDepartmentDto { IdUsersDepartment = PortalDemoIds.Id(23, 12), IdUsers = PortalDemoIds.Id(23, 2), IdDepartment = PortalDemoIds.Id(1, 2) });
        }

        private void SeedDevicesAndZones()
        {
            // All four devices share the application's device type. Devices 1 and 2 record
            // clock-in and clock-out, device 3 is the access reader used by access, temperature,
            // people-count and event rows, and device 4 issues park tickets.
            Guid deviceTypeId = AppIdentifiers.idDevicesType;
            InsertIfMissing(PortalDemoIds.Id(18, 1), new DeviceDto { IdDevices = PortalDemoIds.Id(18, 1), Name = "Relógio entrada", Code = "REL-IN", Type = deviceTypeId, Enable = true, IsTimeDevice = true, IsAccessDevice = false });
            InsertIfMissing(PortalDemoIds.Id(18, 2), new DeviceDto { IdDevices = PortalDemoIds.Id(18, 2), Name = "Relógio saída", Code = "REL-OUT", Type = deviceTypeId, Enable = true, IsTimeDevice = true, IsAccessDevice = false });
            InsertIfMissing(PortalDemoIds.Id(18, 3), new DeviceDto { IdDevices = PortalDemoIds.Id(18, 3), Name = "Leitor de acessos", Code = "ACC", Type = deviceTypeId, Enable = true, IsTimeDevice = false, IsAccessDevice = true });
            InsertIfMissing(PortalDemoIds.Id(18, 4), new DeviceDto { IdDevices = PortalDemoIds.Id(18, 4), Name = "Terminal parque", Code = "PARK", Type = deviceTypeId, Enable = true, IsTimeDevice = false, IsAccessDevice = true });
            // Zone 1 is attached to day movements and zone 2 to night ones. Both are open all day
            // and managed by employee 3.
            InsertIfMissing(PortalDemoIds.Id(16, 1), new ZoneDto { IdZones = PortalDemoIds.Id(16, 1), Name = "Sede", IdEmployees = PortalDemoIds.Id(2, 3), Active = true, Radius = "150", Coordinates = "38.7223,-9.1393", StartHour = Clock(0, 0), EndHour = Clock(23, 59) });
            InsertIfMissing(PortalDemoIds.Id(16, 2), new ZoneDto { IdZones = PortalDemoIds.Id(16, 2), Name = "Armazém", IdEmployees = PortalDemoIds.Id(2, 3), Active = true, Radius = "200", Coordinates = "41.1579,-8.6291", StartHour = Clock(0, 0), EndHour = Clock(23, 59) });
            InsertIfMissing(PortalDemoIds.Id(17, 1), new AccessZoneDto { IdAccessZones = PortalDemoIds.Id(17, 1), Name = "Portaria", Code = "P1", Description = "Zona de acesso demo", Enable = true, MaxCapacity = 40 });
            InsertIfMissing(PortalDemoIds.Id(17, 2), new AccessZoneDto { IdAccessZones = PortalDemoIds.Id(17, 2), Name = "Piso produção", Code = "P2", Description = "Zona de acesso demo", Enable = true, MaxCapacity = 20 });
            InsertIfMissing(PortalDemoIds.Id(41, 1), new GroupDto { IdGroups = PortalDemoIds.Id(41, 1), Name = "Colaboradores sede", Code = "G1", Description = "Grupo de acesso demo", Enable = true, IdResp = PortalDemoIds.Id(2, 3) });
            InsertIfMissing(PortalDemoIds.Id(41, 2), new GroupDto { IdGroups = PortalDemoIds.Id(41, 2), Name = "Turno noite", Code = "G2", Description = "Grupo de acesso demo", Enable = true, IdResp = PortalDemoIds.Id(2, 3) });
        }

        private void SeedAlertsAndTemplates()
        {
            // Alerts 1 to 3 are linked to employees 1 to 3 at offsets 11 to 13 and were last
            // processed yesterday.
            for (int index = 1; index <= 3; index++)
            {
                Guid alertId = PortalDemoIds.Id(25, index);
                InsertIfMissing(alertId, new AlertDto { IdAlerts = alertId, Name = index == 1 ? "Atraso" : (index == 2 ? "Falta" : "Hora extra"), Time = "08:30", Date = DateTime.Today, Active = 1 });
                InsertIfMissing(PortalDemoIds.Id(25, 10 + index), new EmployeeAlertDto { IdEmployeesAlerts = PortalDemoIds.Id(25, 10 + index), IdAlerts = alertId, IdEmployees = PortalDemoIds.Id(2, index), LastProcess = DateTime.Today.AddDays(-1) });
            }

            // Alarms and cloud services are created with Active 0, so their schedules show on
            // their pages without running.
            InsertIfMissing(PortalDemoIds.Id(24, 1), new AlarmDto { IdAlarm = PortalDemoIds.Id(24, 1), Name = "Alarme abertura", Time = "07:00", Date = DateTime.Today, Active = 0 });
            InsertIfMissing(PortalDemoIds.Id(24, 2), new AlarmDto { IdAlarm = PortalDemoIds.Id(24, 2), Name = "Alarme fecho", Time = "20:00", Date = DateTime.Today, Active = 0 });
            // Templates are inserted by index 1 and 2 of slot 26, one for each template type.
            InsertEmailTemplate(1, "Boas-vindas", "Generic", "Bem-vindo", "<p>Mensagem demo de boas-vindas.</p>");
            InsertEmailTemplate(2, "Credenciais", "NewUser", "Acesso ao portal", "<p>Mensagem demo de credenciais.</p>");

            InsertIfMissing(PortalDemoIds.Id(52, 1), new CloudServiceDto { IdCloudService = PortalDemoIds.Id(52, 1), IdCloudServiceType = AppIdentifiers.idCloudServiceTypeExportFiles, Name = "Exportação demo", Time = "02:00", Date = DateTime.Today, Active = 0, DaysToRepeat = "1,2,3,4,5" });
            InsertIfMissing(PortalDemoIds.Id(52, 2), new CloudServiceDto { IdCloudService = PortalDemoIds.Id(52, 2), IdCloudServiceType = AppIdentifiers.idCloudServiceTypeImportMoviments, Name = "Importação demo", Time = "03:00", Date = DateTime.Today, Active = 0, DaysToRepeat = "1,2,3,4,5" });
        }

        private void InsertEmailTemplate(int index, string name, string templateType, string subject, string bodyHtml)
        {
            Guid id = PortalDemoIds.Id(26, index);
            // IsActive is decided only at first insert. On later runs InsertIfMissing skips the
            // row and its flag stays as first stored. It is true only when no active template of
            // that type exists, so an installation's own template stays in use.
            InsertIfMissing(id, new EmailTemplateDto
            {
                IdEmailTemplate = id,
                Name = name,
                TemplateType = templateType,
                Subject = subject,
                BodyHtml = bodyHtml,
                IsActive = !ActiveEmailTemplateExists(templateType)
            });
        }

        private bool ActiveEmailTemplateExists(string templateType)
        {
            try
            {
                // Looks up templates of the type by the TemplateType column and counts only
                // active, undeleted ones.
                List<EmailTemplateDto> templates = _logic.CrudService.GetByColumn<EmailTemplateDto>(templateType, nameof(EmailTemplateDto.TemplateType));
                return templates != null && templates.Exists(row => row.IsActive && !row.DeletedAt.HasValue);
            }
            catch (Exception ex)
            {
                _logic.Log.Error("Portal demo could not read email templates.", ex);
                // On a read error the answer is true, so the demo template is stored inactive
                // instead of possibly sitting beside another active one.
                return true;
            }
        }

        private void SeedCoveragePages()
        {
            // Called last from SeedModules, after the tasks, training courses and canteen menu and
            // plates these rows point at have been seeded.
            SeedSalaries();
            SeedServiceScales();
            SeedCareerCategories();
            SeedTaskOperations();
            SeedTrainingRecords();
            SeedCanteenReservations();
            SeedRecruitmentCredential();
        }

        private void SeedSalaries()
        {
            // The salary type is kept while salary rows are cleared and rewritten each run, so
            // their month is always the current one.
            InsertIfMissing(PortalDemoIds.Id(60, 1), new SalaryTypeDto { IdSalaryType = PortalDemoIds.Id(60, 1), Name = "Vencimento base" });
            DeleteSlot("EmployeesSalary", "IdEmployeesSalary", 60);
            DateTime month = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
            // Employees 3 to 12 get one salary each for this month: 1100 plus 35 per index, from
            // 1205 for employee 3 to 1520 for employee 12.
            for (int index = 3; index <= 12; index++)
            {
                Insert(new EmployeeSalaryDto
                {
                    IdEmployeesSalary = PortalDemoIds.Id(60, index),
                    IdSalaryType = PortalDemoIds.Id(60, 1),
                    IdEmployees = PortalDemoIds.Id(2, index),
                    Date = month,
                    Value = 1100 + (index * 35)
                });
            }
        }

        private void SeedServiceScales()
        {
            Guid serviceId = PortalDemoIds.Id(61, 1);
            // One service scale in department 2, valid from a month ago to a year ahead. The
            // schedule row below sets the Seg to Sex day flags with two people on the morning
            // schedule.
            InsertIfMissing(serviceId, new ScaleServiceDto { Id_ScalesServices = serviceId, Id_Father = Guid.Empty, Name = "Portaria", Description = "Escala de serviço demo", Code = "PORT", Abbreviation = "P", MinEmpQuant = 1, MaxEmpQuant = 4, IdDepartment = PortalDemoIds.Id(1, 2), StartDate = DateTime.Today.AddMonths(-1), EndDate = DateTime.Today.AddYears(1), NumberOfHoursPerWorkingDay = 8, ServType = "Fixo" });
            InsertIfMissing(PortalDemoIds.Id(61, 2), new ScaleServiceScheduleDto { IdScalesServicesSchedules = PortalDemoIds.Id(61, 2), Id_ScalesServices = serviceId, IdSchedules = PortalDemoIds.Id(19, 1), Seg = true, Ter = true, Qua = true, Qui = true, Sex = true, NumberOfEmpl = 2 });
            // Employees 3 to 6 are assigned to the scale at 100 percent over the same period.
            for (int index = 1; index <= 4; index++)
            {
                InsertIfMissing(PortalDemoIds.Id(61, 10 + index), new EmployeeScaleServiceDto { IdEmployeesScalesServices = PortalDemoIds.Id(61, 10 + index), IdEmployees = PortalDemoIds.Id(2, index + 2), Id_ScalesServices = serviceId, Percentage = 100, StartDate = DateTime.Today.AddMonths(-1), EndDate = DateTime.Today.AddYears(1) });
            }
        }

        private void SeedCareerCategories()
        {
            string[] names = { "Operador", "Técnico", "Encarregado" };
            // Three career functions with job levels 1 to 3.
            for (int index = 1; index <= names.Length; index++)
            {
                InsertIfMissing(PortalDemoIds.Id(64, index), new CareerFunctionDto { IdCareerFunction = PortalDemoIds.Id(64, index), Name = names[index - 1], Code = "CAT" + index, JobLevel = index.ToString() });
            }
            // Employees 3 to 10 hold functions in rotation: employee 3 gets function 1, 4 gets 2,
            // 5 gets 3, and 6 gets 1 again.
            for (int index = 3; index <= 10; index++)
            {
                InsertIfMissing(PortalDemoIds.Id(64, 10 + index), new EmployeeCareerFunctionDto { IdEmployeeCareerFunction = PortalDemoIds.Id(64, 10 + index), IdEmployee = PortalDemoIds.Id(2, index), IdCareerFunction = PortalDemoIds.Id(64, ((index - 3) % 3) + 1), StartDate = DateTime.Today.AddYears(-1), EndDate = DateTime.Today.AddYears(1), IsPromotion = false });
            }
        }

        private void SeedTaskOperations()
        {
            string[] sectors = { "Corte", "Montagem", "Expedição" };
            // Three sectors numbered 1 to 3; only the last is flagged as the final sector.
            for (int index = 1; index <= sectors.Length; index++)
            {
                InsertIfMissing(PortalDemoIds.Id(62, index), new SectorDto { IdSectors = PortalDemoIds.Id(62, index), Number = index, Name = sectors[index - 1], Active = true, LastSector = index == sectors.Length, CodeEticadata = "S" + index });
            }
            InsertIfMissing(PortalDemoIds.Id(63, 1), new MachineDto { IdMachines = PortalDemoIds.Id(63, 1), Code = "MQ1", Name = "Serra", Active = 1, Card = "9001", Price = "18.50" });
            InsertIfMissing(PortalDemoIds.Id(63, 2), new MachineDto { IdMachines = PortalDemoIds.Id(63, 2), Code = "MQ2", Name = "Empilhador", Active = 1, Card = "9002", Price = "22.00" });

            // Tasks 1 to 4 from SeedTasksAndCounts are linked to sectors 1, 2, 3 and 1; tasks 3
            // and 4 are marked done.
            for (int index = 1; index <= 4; index++)
            {
                InsertIfMissing(PortalDemoIds.Id(62, 10 + index), new TaskManagementSectorDto { IdTaskManagementSectors = PortalDemoIds.Id(62, 10 + index), IdTaskManagement = PortalDemoIds.Id(39, index), IdSectors = PortalDemoIds.Id(62, ((index - 1) % 3) + 1), OrderSectors = 1, Done = index > 2, IsAvailable = true });
            }
            // These movements are cleared by slot and rewritten, so their dates stay within the
            // last week.
            DeleteSlot("TaskManagementEmployeesOrMachinesMovements", "IdTaskManagementEmployeesOrMachinesMovements", 65);
            for (int index = 1; index <= 8; index++)
            {
                // Index 1 falls on today and index 8 on seven days back. Each starts at 08:00 and
                // lasts 7 hours on odd indexes and 4 on even ones; employees rotate 3 to 10.
                DateTime day = DateTime.Today.AddDays(1 - index);
                DateTime start = new DateTime(day.Year, day.Month, day.Day, 8, 0, 0);
                DateTime end = start.AddHours(index % 2 == 0 ? 4 : 7);
                // Index 3 stays open: no end date, done false and zero normal hours.
                bool done = index != 3;
                Insert(new TaskManagementEmployeeOrMachineMovementDto
                {
                    IdTaskManagementEmployeesOrMachinesMovements = PortalDemoIds.Id(65, index),
                    IdTaskManagement = PortalDemoIds.Id(39, ((index - 1) % 4) + 1),
                    IdEmployees = PortalDemoIds.Id(2, ((index - 1) % 8) + 3),
                    IdMachines = PortalDemoIds.Id(63, index % 2 == 0 ? 2 : 1),
                    IdSectors = PortalDemoIds.Id(62, ((index - 1) % 3) + 1),
                    IdEmployeesThatStarted = PortalDemoIds.Id(2, 3),
                    IdEmployeesThatFinished = PortalDemoIds.Id(2, 3),
                    StartDate = start,
                    EndDate = done ? (DateTime?)end : null,
                    Done = done,
                    Approved = true,
                    NormalHours = new DateTime(2000, 1, 1, done ? 7 : 0, 0, 0),
                    ExtraHours = new DateTime(2000, 1, 1, 1, 0, 0),
                    BreakHours = new DateTime(2000, 1, 1, 0, 30, 0),
                    DriveHours = new DateTime(2000, 1, 1, 0, 20, 0),
                    Observations = done ? "Setor concluído" : "Setor em curso"
                });
            }
        }

        private void SeedTrainingRecords()
        {
            for (int index = 1; index <= 4; index++)
            {
                // Training records use offsets 41 to 44 inside slot 43, apart from the course
                // identifiers 1 to 4 and the targets 21 to 32.
                Guid trainingId = PortalDemoIds.Id(43, 40 + index);
                // Records fall 2, 4, 6 and 8 days back for employees 3 to 6, one per course.
                DateTime day = DateTime.Today.AddDays(-index * 2);
                InsertIfMissing(trainingId, new TrainingDto { IdTraining = trainingId, Name = "Registo demo " + index, DateTraining = day, Description = "Presença em formação demo", IdEmployee = PortalDemoIds.Id(2, index + 2), IdTrainingCourse = PortalDemoIds.Id(43, index), NumberOfHours = 120, Presence = true, Efficiency = index % 2 == 0, Area = "Operações", EntityName = "Formação interna" });
                // An existing record keeps its first-run date under InsertIfMissing, so the date
                // is rewritten to today's offset on every run.
                try
                {
                    _logic.ExecuteCustom("SET DATEFORMAT ymd; " + string.Format("UPDATE [Training] SET [dateTraining] = '{0:yyyy-MM-dd}' WHERE [idTraining] = '{1}'", day, trainingId));
                }
                catch (Exception ex)
                {
                    _failures++;
                    _logic.Log.Error(string.Format("Portal demo could not refresh training record {0}.", trainingId), ex);
                }
            }
        }

        private void SeedCanteenReservations()
        {
            // Plates and reservations are rebuilt around today on every run.
            DeleteSlot("CanteenMenuPlates", "Id", 66);
            DeleteSlot("CanteenMenuReservations", "Id", 66);
            for (int index = 1; index <= 5; index++)
            {
                // Days run from two days back to two days ahead. Odd indexes serve plate 4 and
                // even ones plate 3, both under menu 5 from SeedCanteen.
                DateTime day = DateTime.Today.AddDays(index - 3);
                Insert(new CanteenMenuPlateDto { Id = PortalDemoIds.Id(66, index), IdCanteenMenu = PortalDemoIds.Id(42, 5), IdCanteenPlates = PortalDemoIds.Id(42, index % 2 == 0 ? 3 : 4), Date = day, SubmenuNumber = 1 });
                // Only the first two, both in the past, are checked in at midday. The rest carry
                // the application's minimum date for no check-in.
                bool checkedIn = index <= 2;
                Insert(new CanteenMenuReservationDto { Id = PortalDemoIds.Id(66, 20 + index), IdCanteenMenuPlates = PortalDemoIds.Id(66, index), IdEmployees = PortalDemoIds.Id(2, index + 2), DateReservation = day, Canceled = false, CheckIn = checkedIn, DateCheckIn = checkedIn ? day.AddHours(12) : AppConstants.GetMinimunDate() });
            }
        }

        private void SeedRecruitmentCredential()
        {
            // An active recruitment platform credential at offset 20 of slot 46, clear of the
            // candidate identifiers 1 to 8.
            InsertIfMissing(PortalDemoIds.Id(46, 20), new RecruitmentPlatformCredentialDto { IdRecruitmentPlatformCredential = PortalDemoIds.Id(46, 20), ClientId = "demo", PlatformCode = "LinkedIn", LoginName = "demo.recrutamento", SecretProtected = "demo", MetadataJson = "{}", IsActive = true });
        }

        private void SeedConsultPages()
        {
            // Runs after TryCalculateStatistics, so summaries already present for demo employees
            // are kept and updated rather than inserted a second time.
            SeedClosedWorkDays();
            SeedTaskWorkCodeMovements();
            SeedVacationResumes();
            SeedCharacterizedExtraHours();
            RemoveMistakenUserDepartmentLinks();
            SeedDeviceEvents();
            SeedEmployeeExchangeRequests();
            SeedSurveyResults();
            SeedWelcomePage();
            SeedAptitudeExams();
            RefreshMachinePrices();
        }

        private void SeedClosedWorkDays()
        {
            // Summaries from earlier runs are cleared by slot. Rows from any other source stay and
            // are recorded below as existing.
            DeleteSlot("WorkResume", "IdWorkResume", 67);
            // Fourteen employees, indexes 3 to 16.
            List<Guid> employees = Enumerable.Range(3, 14).Select(index => PortalDemoIds.Id(2, index)).ToList();
            DateTime start = DateTime.Today.AddDays(-21);
            HashSet<string> existing = new HashSet<string>();
            try
            {
                // Reads this group's summaries from 21 days back to the end of today. A read
                // failure leaves the set empty, and every candidate day is then inserted.
                foreach (WorkResumeDto row in _logic.CrudService.GetByFilters<WorkResumeDto>(new[]
                {
                    CrudFilter.In(nameof(WorkResumeDto.IdEmployee), employees),
                    CrudFilter.Between(nameof(WorkResumeDto.Date), start, AppConstants.GetEndDay(DateTime.Today))
                }))
                {
                    // The key is the employee identifier and the date text, the same form built
                    // for each candidate day below.
                    existing.Add(row.IdEmployee + "|" + row.Date.Date.ToString("yyyy-MM-dd"));
                }
            }
            catch (Exception ex)
            {
                _failures++;
                _logic.Log.Error("Portal demo could not read work resumes.", ex);
            }

            int workResumeSlot = 1;
            Guid scheduleId = PortalDemoIds.Id(19, 1);
            // Each employee gets one closed day for every weekday among the last 15 days, today
            // included, unless a summary for that day already exists.
            foreach (int employeeIndex in Enumerable.Range(3, 14))
            {
                Guid employeeId = PortalDemoIds.Id(2, employeeIndex);
                for (int dayOffset = 0; dayOffset <= 14; dayOffset++)
                {
                    DateTime day = DateTime.Today.AddDays(-dayOffset);
                    if (day.DayOfWeek == DayOfWeek.Saturday || day.DayOfWeek == DayOfWeek.Sunday) continue;
                    if (existing.Contains(employeeId + "|" + day.ToString("yyyy-MM-dd"))) continue;

                    // Employees 4, 5 and 15 are flagged for driving, matching the drive movements
                    // set in AddTimeMovement.
                    bool drive = employeeIndex == 4 || employeeIndex == 5 || employeeIndex == 15;
                    Insert(new WorkResumeDto
                    {
                        IdWorkResume = PortalDemoIds.Id(67, workResumeSlot++),
                        IdEmployee = employeeId,
                        Day = day.Day,
                        Month = day.Month,
                        Year = day.Year,
                        Date = day,
                        IdWorkInformation = AppIdentifiers.idWorkInformationDefault,
                        IdSchedule = scheduleId,
                        MinWorkHours = new DateTime(2000, 1, 1, 8, 0, 0),
                        EfectiveWorkHours = new DateTime(2000, 1, 1, 8, 0, 0),
                        FullEfectiveWorkHours = new DateTime(2000, 1, 1, 8, 0, 0),
                        Closed = true,
                        ClosedToEmployees = true,
                        ValidatedForExport = true,
                        DriveHour = drive,
                        Late = true,
                        LateTime = new DateTime(2000, 1, 1, 0, 35, 0),
                        ExtraHours = new DateTime(2000, 1, 1, 1, 15, 0),
                        ExtraHoursToDisplay = "01:15",
                        ExtraHoursAproved = true,
                        StartOfDay = day,
                        EndOfDay = day.Date.AddDays(1).AddSeconds(-1),
                        Comments = "Dia validado demo"
                    });
                }
            }

            // Quoted identifier list for the SQL IN clause, compared with the employee identifier
            // cast to text.
            string driveEmployees = string.Join(",", new[] { 4, 5, 15 }.Select(index => "'" + PortalDemoIds.Id(2, index) + "'"));
            try
            {
                // Forces the closed, late and extra-hour values onto every undeleted demo-employee
                // summary dated from 21 days back, including rows this method did not insert. The
                // drive flag is set only for employees 4, 5 and 15 and kept as it was for the
                // others.
                _logic.ExecuteCustom(
                    "SET DATEFORMAT ymd; " +
                    "UPDATE [WorkResume] SET [closed] = 1, [closedToEmployees] = 1, [validatedForExport] = 1, " +
                    "[startOfDay] = CAST(CAST([date] AS date) AS datetime), [endOfDay] = DATEADD(second, -1, DATEADD(day, 1, CAST(CAST([date] AS date) AS datetime))), " +
                    "[driveHour] = CASE WHEN CAST([idEmployee] AS varchar(36)) IN (" + driveEmployees + ") THEN 1 ELSE [driveHour] END, " +
                    "[late] = 1, [lateTime] = '2000-01-01 00:35:00', [extraHours] = '2000-01-01 01:15:00', [extraHoursToDisplay] = '01:15', [extraHoursAproved] = 1 " +
                    "WHERE [deletedAt] IS NULL AND CAST([idEmployee] AS varchar(36)) LIKE '" + PortalDemoIds.Prefix(2) + "%' AND [date] >= '" + start.ToString("yyyy-MM-dd") + "'");
            }
            catch (Exception ex)
            {
                _failures++;
                _logic.Log.Error("Portal demo could not close work days.", ex);
            }
        }

        private void SeedTaskWorkCodeMovements()
        {
            // Work-code movements use slot 27 indexes from 9000 up. SeedClockings fills the same
            // slot from 1 with at most 31 days times 26 employees times 2, which is 1612 rows, so
            // the ranges stay apart. SeedWindow clears slot 27 at the start of the next run.
            int index = 9000;
            string[] codes = { "TAR1", "TAR2", "TAR3", "TAR4" };
            for (int employeeIndex = 3; employeeIndex <= 8; employeeIndex++)
            {
                Guid employeeId = PortalDemoIds.Id(2, employeeIndex);
                for (int dayOffset = 0; dayOffset <= 8; dayOffset++)
                {
                    DateTime day = DateTime.Today.AddDays(-dayOffset);
                    if (day.DayOfWeek == DayOfWeek.Saturday || day.DayOfWeek == DayOfWeek.Sunday) continue;
                    // Codes TAR1 to TAR4 match the task codes and rotate by employee and day.
                    // Employee 3 at day offset 1 gives index 0, TAR1.
                    string code = codes[(employeeIndex + dayOffset) % codes.Length];
                    // Each weekday gets an entry at 09:05 and an exit at 12:10 through devices 1
                    // and 2.
                    AddTaskWorkMovement(index++, employeeId, day, 9, 5, true, code);
                    AddTaskWorkMovement(index++, employeeId, day, 12, 10, false, code);
                }
            }
        }

        private void AddTaskWorkMovement(int index, Guid employeeId, DateTime day, int hour, int minute, bool entry, string workCode)
        {
            // Type, direction and device follow the entry flag as in AddTimeMovement, but these
            // rows are always approved at level 1 and carry the work code.
            DateTime when = new DateTime(day.Year, day.Month, day.Day, hour, minute, 0);
            Insert(new MovementDto
            {
                IdMoviments = PortalDemoIds.Id(27, index),
                IdEmployee = employeeId,
                Date = when,
                Day = when.Day,
                Month = when.Month,
                Year = when.Year,
                MovimentType = entry ? AppIdentifiers.idMovimentsTypeEntryWork : AppIdentifiers.idMovimentsTypeExitWork,
                IdMovimentsDirection = entry ? AppIdentifiers.idMovimentsDirectionEntry : AppIdentifiers.idMovimentsDirectionExit,
                Device = PortalDemoIds.Id(18, entry ? 1 : 2),
                IdDoor = AppIdentifiers.idDoors,
                IsTimeMoviment = true,
                IsAccessMoviment = false,
                Approved = true,
                ApprovedBySuperior = true,
                AprovmentLevel = 1,
                WorkCode = workCode,
                IdZones = PortalDemoIds.Id(16, 1),
                DateAdd = when
            });
        }

        private void SeedVacationResumes()
        {
            // Summaries that earlier runs wrote under slot 72 are cleared; any others found below
            // are updated in place.
            DeleteSlot("VacationsResume", "IdVacationsResume", 72);
            int currentYear = DateTime.Today.Year;
            // Covers the current year and the two before it.
            for (int yearOffset = 0; yearOffset <= 2; yearOffset++)
            {
                int year = currentYear - 2 + yearOffset;
                for (int employeeIndex = 3; employeeIndex <= 10; employeeIndex++)
                {
                    Guid employeeId = PortalDemoIds.Id(2, employeeIndex);
                    VacationResumeDto existing = null;
                    try
                    {
                        // Looks for an undeleted summary of this employee and year. A read error
                        // leaves existing null, and a new row is inserted.
                        existing = _logic.CrudService.GetByFilters<VacationResumeDto>(new[]
                        {
                            CrudFilter.Equal(nameof(VacationResumeDto.IdEmployee), employeeId),
                            CrudFilter.Equal(nameof(VacationResumeDto.Year), year)
                        }).FirstOrDefault(row => !row.DeletedAt.HasValue);
                    }
                    catch (Exception ex)
                    {
                        _failures++;
                        _logic.Log.Error("Portal demo could not read vacation resumes.", ex);
                    }

                    if (existing != null)
                    {
                        try
                        {
                            // An existing summary is set to 6 carried-over days, fixed and not yet
                            // approved, with 22 in total; no new row is added for it.
                            _logic.ExecuteCustom("UPDATE [VacationsResume] SET [older] = 6, [olderApproved] = 0, [olderFixed] = 1, [total] = 22 WHERE [idVacationsResume] = '" + existing.IdVacationsResume + "'");
                        }
                        catch (Exception ex)
                        {
                            _failures++;
                            _logic.Log.Error("Portal demo could not mark older vacations as pending.", ex);
                        }
                        continue;
                    }

                    // The offset is year offset times 20 plus employee index: the current year
                    // (offset 2) and employee 10 give 50. Employee indexes stay below 20, so years
                    // never share an identifier.
                    Guid id = PortalDemoIds.Id(72, yearOffset * 20 + employeeIndex);
                    Insert(new VacationResumeDto { IdVacationsResume = id, IdEmployee = employeeId, Year = year, Total = 22, Used = 4, Older = 6, OlderFixed = true, OlderApproved = false, Notes = "Férias do ano anterior por aprovar" });
                }
            }
        }

        private void SeedCharacterizedExtraHours()
        {
            // Extra-hour records are rebuilt from slot 73 on every run.
            DeleteSlot("ExtraHours", "IdExtraHours", 73);
            int index = 1;
            Guid typeId = PortalDemoIds.Id(13, 1);
            // Employees 4, 6, 8 and 10 each get 1.25 hours of HE50 overtime on every weekday among
            // the last six days, today excluded.
            for (int employeeIndex = 4; employeeIndex <= 10; employeeIndex += 2)
            {
                for (int dayOffset = 1; dayOffset <= 6; dayOffset++)
                {
                    DateTime day = DateTime.Today.AddDays(-dayOffset);
                    if (day.DayOfWeek == DayOfWeek.Saturday || day.DayOfWeek == DayOfWeek.Sunday) continue;
                    Insert(new ExtraHourDto { IdExtraHours = PortalDemoIds.Id(73, index++), IdEmployees = PortalDemoIds.Id(2, employeeIndex), IdTypeExtraHours = typeId, Date = day, DateOfProccess = day, Quantity = 1.25m, IsManual = false });
                }
            }
        }

        private void RemoveMistakenUserDepartmentLinks()
        {
            string demoUsersPrefix = PortalDemoIds.Prefix(23);
            string startLink = PortalDemoIds.Id(23, 13).ToString();
            string endLink = PortalDemoIds.Id(23, 80).ToString();
            // Deletes department links in the demo user slot whose identifier text compares
            // between the text of offsets 13 and 80. The comparison is on the column cast to
            // varchar, not on the identifier value.
            ExecuteDelete(
                "UsersDepartment",
                "DELETE FROM [UsersDepartment] WHERE CAST([idUsersDepartment] AS varchar(36)) LIKE '" + demoUsersPrefix + "%' " +
                "AND CAST([idUsersDepartment] AS varchar(36)) >= '" + startLink + "' AND CAST([idUsersDepartment] AS varchar(36)) <= '" + endLink + "'");

            try
            {
                // Moves the application's system employee back to the root department, but only
                // when it currently sits in demo department 1.
                _logic.ExecuteCustom(
                    "UPDATE [Employees] SET [idDepartment] = '" + AppIdentifiers.idDepartment + "' " +
                    "WHERE [idEmployees] = '" + AppIdentifiers.idEmployee + "' AND [idDepartment] = '" + PortalDemoIds.Id(1, 1) + "'");
            }
            catch (Exception ex)
            {
                _failures++;
                _logic.Log.Error("Portal demo could not restore the system employee department.", ex);
            }
        }

        private void SeedDeviceEvents()
        {
            // Device events are rebuilt each run for devices 1 to 3 from SeedDevicesAndZones.
            DeleteSlot("DeviceEvents", "Id", 68);
            string[] codes = { "0", "1", "4" };
            int index = 1;
            for (int deviceIndex = 1; deviceIndex <= 3; deviceIndex++)
            {
                for (int eventIndex = 0; eventIndex < 3; eventIndex++)
                {
                    // Each device logs events at 08:00, 12:00 and 16:00 plus its own index in
                    // minutes, so device 2 logs 08:02, 12:02 and 16:02.
                    DateTime eventTime = DateTime.Today.AddHours(8 + (eventIndex * 4)).AddMinutes(deviceIndex);
                    // Pins run 1001 to 1009 and card numbers 8001 to 8009 with the running index.
                    // Only the third event of each device has InOutStatus 1.
                    Insert(new DeviceEventDto { Id = PortalDemoIds.Id(68, index), IdDevices = PortalDemoIds.Id(18, deviceIndex), EventTime = eventTime, Pin = (1000 + index).ToString(), CardNo = (8000 + index).ToString(), EventAddr = "1", DoorId = "1", EventCode = codes[eventIndex], InOutStatus = eventIndex == 2 ? "1" : "0", VerifyType = "1", DeviceRecordIndex = index.ToString(), Source = "demo", CreatedAt = eventTime });
                    index++;
                }
            }
        }

        private void SeedEmployeeExchangeRequests()
        {
            // Exchange requests are rebuilt around today on every run.
            DeleteSlot("SchedulesChangesRequests", "Id", 69);
            Guid firstScheduleId = PortalDemoIds.Id(19, 1);
            Guid secondScheduleId = PortalDemoIds.Id(19, 2);
            for (int index = 1; index <= 4; index++)
            {
                // Dates fall 1 to 4 days back, moved back past any weekend day to the Friday
                // before.
                DateTime day = DateTime.Today.AddDays(-index);
                while (day.DayOfWeek == DayOfWeek.Saturday || day.DayOfWeek == DayOfWeek.Sunday) day = day.AddDays(-1);
                // Employee 3 asks employees 4 to 7 and 9 to 12 to swap. Status is 0 for the first
                // request, 2 for the fourth and 1 for the two between, and the superior status is
                // 0 for the first two.
                Insert(new ScheduleChangeRequestDto { Id = PortalDemoIds.Id(69, index), IdEmployeesRequest = PortalDemoIds.Id(2, 3), IdEmployeesTarget1 = PortalDemoIds.Id(2, 3 + index), IdEmployeesTarget2 = PortalDemoIds.Id(2, 8 + index), IdSchedulesEmployee1 = firstScheduleId, IdSchedulesEmployee2 = index % 2 == 0 ? secondScheduleId : firstScheduleId, Date = day, Status = index == 1 ? 0 : (index == 4 ? 2 : 1), StatusSuperior = index <= 2 ? 0 : 1, CreatedAt = day });
            }
        }

        private void SeedSurveyResults()
        {
            Guid surveyId = PortalDemoIds.Id(44, 1);
            // Two evaluation types weighted 60 and 40 percent within survey 1 from SeedSurveys.
            Guid[] evaluationTypeIds = { PortalDemoIds.Id(44, 30), PortalDemoIds.Id(44, 31) };
            InsertIfMissing(evaluationTypeIds[0], new PerformanceSurveyEvaluationTypeDto { IdPerformanceSurveyEvaluationType = evaluationTypeIds[0], Name = "Competência técnica" });
            InsertIfMissing(evaluationTypeIds[1], new PerformanceSurveyEvaluationTypeDto { IdPerformanceSurveyEvaluationType = evaluationTypeIds[1], Name = "Trabalho em equipa" });
            InsertIfMissing(PortalDemoIds.Id(44, 32), new PerformanceSurveyEvaluationTypeSurveyDto { IdPerformanceSurveyEvaluationTypeSurvey = PortalDemoIds.Id(44, 32), IdPerformanceSurvey = surveyId, IdPerformanceSurveyEvaluationType = evaluationTypeIds[0], Percentage = 60 });
            InsertIfMissing(PortalDemoIds.Id(44, 33), new PerformanceSurveyEvaluationTypeSurveyDto { IdPerformanceSurveyEvaluationTypeSurvey = PortalDemoIds.Id(44, 33), IdPerformanceSurvey = surveyId, IdPerformanceSurveyEvaluationType = evaluationTypeIds[1], Percentage = 40 });

            Guid groupId = PortalDemoIds.Id(44, 34);
            // One active evaluation group, which counts for 100 percent of the survey.
            InsertIfMissing(groupId, new PerformanceSurveyEvaluationGroupDto { IdPerformanceSurveyEvaluationGroup = groupId, Name = "Equipa de produção", Description = "Grupo demo", IsActive = true });
            InsertIfMissing(PortalDemoIds.Id(44, 35), new PerformanceSurveyEvaluationGroupSurveyDto { IdPerformanceSurveyEvaluationGroupSurvey = PortalDemoIds.Id(44, 35), IdPerformanceSurveyEvaluationGroup = groupId, IdPerformanceSurvey = surveyId, Percentage = 100 });

            // All submissions are dated two days ago at 11:00.
            DateTime completedAt = DateTime.Today.AddDays(-2).AddHours(11);
            for (int index = 1; index <= 4; index++)
            {
                // Employee 3 evaluates employees 4 to 7. Weighted averages are 3.8, 4.1, 4.4 and
                // 4.7 (3.5 plus 0.3 per index); type scores run 4.1 to 4.4 and 3.2 to 3.8.
                Guid subject = PortalDemoIds.Id(2, index + 3);
                Guid submissionId = PortalDemoIds.Id(44, 40 + index);
                InsertIfMissing(submissionId, new PerformanceSurveySubmissionDto { IdPerformanceSurveySubmission = submissionId, IdPerformanceSurvey = surveyId, IdEmployeesEvaluator = PortalDemoIds.Id(2, 3), IdEmployeesSubject = subject, SubmittedAt = completedAt, Status = 2 });
                InsertIfMissing(PortalDemoIds.Id(44, 50 + index), new PerformanceSurveySubmissionScoreDto { IdPerformanceSurveySubmissionScore = PortalDemoIds.Id(44, 50 + index), IdPerformanceSurveySubmission = submissionId, WeightedAverage = 3.5m + (index * 0.3m), FinalCategory = "Bom", CalculatedAt = completedAt });
                InsertIfMissing(PortalDemoIds.Id(44, 60 + index), new PerformanceSurveySubmissionEvaluationTypeScoreDto { IdPerformanceSurveySubmissionEvaluationTypeScore = PortalDemoIds.Id(44, 60 + index), IdPerformanceSurveySubmission = submissionId, IdPerformanceSurveyEvaluationType = evaluationTypeIds[0], AverageScore = 4 + (index * 0.1m) });
                InsertIfMissing(PortalDemoIds.Id(44, 70 + index), new PerformanceSurveySubmissionEvaluationTypeScoreDto { IdPerformanceSurveySubmissionEvaluationTypeScore = PortalDemoIds.Id(44, 70 + index), IdPerformanceSurveySubmission = submissionId, IdPerformanceSurveyEvaluationType = evaluationTypeIds[1], AverageScore = 3 + (index * 0.2m) });
                InsertIfMissing(PortalDemoIds.Id(44, 80 + index), new PerformanceSurveyEvaluationGroupEmployeeScoreDto { IdPerformanceSurveyEvaluationGroupEmployeeScore = PortalDemoIds.Id(44, 80 + index), IdPerformanceSurveyEvaluationGroup = groupId, IdEmployeesSubject = subject, WeightedAverage = 3.5m + (index * 0.3m), CalculatedAt = completedAt });
                // Each assignment points at its submission, and its period runs from a month back
                // to ten days ahead.
                InsertIfMissing(PortalDemoIds.Id(44, 90 + index), new PerformanceSurveyAssignmentDto { IdPerformanceSurveyAssignment = PortalDemoIds.Id(44, 90 + index), IdPerformanceSurvey = surveyId, IdEmployeesEvaluator = PortalDemoIds.Id(2, 3), IdEmployeesSubject = subject, AssignmentKind = 1, Status = 2, PeriodStart = DateTime.Today.AddMonths(-1), PeriodEnd = DateTime.Today.AddDays(10), IdPerformanceSurveySubmission = submissionId });
            }
        }

        private void SeedWelcomePage()
        {
            Guid pageId = PortalDemoIds.Id(70, 1);
            InsertIfMissing(pageId, new OnboardingWelcomePageDto { IdOnboardingWelcomePage = pageId, Name = "Boas-vindas demo", HtmlContent = "<h1>Bem-vindo à empresa</h1><p>Este é o portal de integração da conta de demonstração. Aqui encontra o horário, os contactos da chefia e os primeiros passos.</p>", IsActive = true });
            try
            {
                // Deactivates every other undeleted welcome page, then restores the demo page's
                // name, content and active flag, so it is the active page even after it was edited
                // or disabled.
                _logic.ExecuteCustom("UPDATE [OnboardingWelcomePage] SET [isActive] = 0 WHERE [deletedAt] IS NULL AND [idOnboardingWelcomePage] <> '" + pageId + "'; " +
                    "UPDATE [OnboardingWelcomePage] SET [isActive] = 1, [name] = 'Boas-vindas demo', [htmlContent] = '<h1>Bem-vindo à empresa</h1><p>Este é o portal de integração da conta de demonstração. Aqui encontra o horário, os contactos da chefia e os primeiros passos.</p>' WHERE [idOnboardingWelcomePage] = '" + pageId + "'");
            }
            catch (Exception ex)
            {
                _failures++;
                _logic.Log.Error("Portal demo could not activate the welcome page.", ex);
            }
        }

        private void SeedAptitudeExams()
        {
            InsertIfMissing(PortalDemoIds.Id(71, 1), new AptitudeExamDto { IdAptitudeExams = PortalDemoIds.Id(71, 1), Name = "Exame geral de aptidão" });
            InsertIfMissing(PortalDemoIds.Id(71, 2), new AptitudeExamDto { IdAptitudeExams = PortalDemoIds.Id(71, 2), Name = "Audiometria" });
            // Employees 3 to 8 each have one exam 1 to 6 months back, valid for a year: the
            // general exam on odd indexes and audiometry on even ones.
            for (int index = 1; index <= 6; index++)
            {
                DateTime exam = DateTime.Today.AddMonths(-index);
                InsertIfMissing(PortalDemoIds.Id(71, 10 + index), new AptitudeExamEmployeeDto { IdAptitudeExamsEmployee = PortalDemoIds.Id(71, 10 + index), IdAptitudeExam = PortalDemoIds.Id(71, index % 2 == 0 ? 2 : 1), IdEmployee = PortalDemoIds.Id(2, index + 2), ExameDate = exam, ExpirationDate = exam.AddYears(1), Description = "Apto para as funções" });
            }
        }

        private void RefreshMachinePrices()
        {
            try
            {
                // Fills the two demo machine prices only when null or empty, so a price set on the
                // page is kept.
                _logic.ExecuteCustom("UPDATE [Machines] SET [price] = '18.50' WHERE [idMachines] = '" + PortalDemoIds.Id(63, 1) + "' AND ([price] IS NULL OR [price] = ''); UPDATE [Machines] SET [price] = '22.00' WHERE [idMachines] = '" + PortalDemoIds.Id(63, 2) + "' AND ([price] IS NULL OR [price] = '')");
            }
            catch (Exception ex)
            {
                _failures++;
                _logic.Log.Error("Portal demo could not set machine prices.", ex);
            }
        }

        /// <summary>
        /// Up to two Saturdays in the window on which employees 1 to 4 clock overtime. SeedWindow
        /// fills the set and SeedClockings reads it.
        /// </summary>
        private readonly HashSet<DateTime> _overtimeSaturdays = new HashSet<DateTime>();
        /// <summary>
        /// Next slot 27 index for clocking movements. It starts at 1 for each seeder, matching the
        /// slot SeedWindow clears.
        /// </summary>
        private int _movementIndex = 1;
        /// <summary>
        /// Next slot 50 index for access movements, kept apart from clockings by its own slot.
        /// </summary>
        private int _accessMovementIndex = 1;

        private void SeedWindow()
        {
            DateTime today = DateTime.Today;
            // The window spans 31 days, from 30 days back to today.
            DateTime start = today.AddDays(-30);
            // The floating demo holiday is the weekday on or before a week ago; a Sunday a week
            // ago gives the Friday before.
            DateTime rollingHoliday = FindWeekday(today.AddDays(-7));
            // Cleared first so the set only ever holds Saturdays found for this run.
            _overtimeSaturdays.Clear();
            // Walks back from today and stops after two Saturdays or at the window start.
            for (DateTime day = today; day >= start && _overtimeSaturdays.Count < 2; day = day.AddDays(-1))
            {
                if (day.DayOfWeek == DayOfWeek.Saturday) _overtimeSaturdays.Add(day.Date);
            }

            // Dependents of demo movements go first, because their queries select through the
            // movement rows deleted next.
            DeleteMovementDependents();
            DeleteSlot("Moviments", "IdMoviments", 27);
            DeleteSlot("Moviments", "IdMoviments", 50);
            // Child rows that refer to absences, vacations and holidays are removed before the
            // parent rows of the same slot, so none is left pointing at a removed row.
            DeleteRowsReferencingSlot("EmployeeAbsences", "idAbsences", "Absences", "idAbsences", 28);
            DeleteSlot("Absences", "IdAbsences", 28);
            DeleteRowsReferencingSlot("EmployeeVacations", "idVacations", "Vacations", "idVacations", 29);
            DeleteSlot("Vacations", "IdVacations", 29);
            DeleteRowsReferencingSlot("ScalesServicesHolidays", "idHolidays", "Holidays", "idHolidays", 15);
            DeleteSlot("Holidays", "IdHolidays", 15);
            // The remaining slots are plain tables whose rows are rewritten below. Expenses,
            // canteen movements, park tickets and people counts are rewritten in SeedModules
            // instead.
            DeleteSlot("SchedulesChanges", "IdSchedulesChange", 49);
            DeleteSlot("AiSchedules", "Id", 56);
            DeleteSlot("AuditLog", "Id", 36);
            DeleteSlot("TemperatureRecord", "IdTemperatureRecord", 37);
            DeleteSlot("ManualSMSResponses", "IdManualSMSResponses", 57);
            DeleteSlot("ManualSMS", "IdManualSMS", 38);
            DeleteSlot("HoursPackage", "IdHoursPackage", 34);
            DeleteSlot("TruckStation", "IdTruckStation", 35);
            DeleteSlot("Expenses", "Id", 31);
            DeleteSlot("CanteenMovements", "IdCanteenMovements", 42);
            DeleteSlot("ParkTickets", "IdParkTickets", 47);
            DeleteSlot("CountPeople", "IdCountPeople", 53);

            // Holidays come first, and SeedClockings is given the same rolling holiday to leave
            // empty.
            SeedHolidays(today, rollingHoliday);
            SeedClockings(start, today, rollingHoliday);
            SeedAccess(start, today);
            SeedAbsences(today);
            SeedVacations(today);
            SeedScheduleChanges(today);
            SeedAiSchedules(today);
            SeedAudit(today);
            SeedTemperature(today);
            SeedSms(today);
            SeedHourPackages(today);
            SeedTruck(today);
        }

        private void DeleteMovementDependents()
        {
            string regularPrefix = PortalDemoIds.Prefix(27);
            string accessPrefix = PortalDemoIds.Prefix(50);
            // Selects the identifiers of all movements in slots 27 and 50, the clocking and access
            // ranges.
            string selection = "SELECT [IdMoviments] FROM [Moviments] WHERE CAST([IdMoviments] AS varchar(36)) LIKE '" + regularPrefix + "%' OR CAST([IdMoviments] AS varchar(36)) LIKE '" + accessPrefix + "%'";
            // Suggestions are reached through the exceptions of those movements, so they must go
            // first; in the other order this query would find nothing left to remove.
            ExecuteDelete("MovimentSuggested", "DELETE FROM [MovimentSuggested] WHERE [idException] IN (SELECT [idException] FROM [Exceptions] WHERE [idMoviment] IN (" + selection + "))");
            ExecuteDelete("Exceptions", "DELETE FROM [Exceptions] WHERE [idMoviment] IN (" + selection + ")");
        }

        private static DateTime FindWeekday(DateTime day)
        {
            while (day.DayOfWeek == DayOfWeek.Saturday || day.DayOfWeek == DayOfWeek.Sunday) day = day.AddDays(-1);
            // Steps back from any weekend day to the Friday before and drops the time part.
            return day.Date;
        }

        private void SeedHolidays(DateTime today, DateTime rollingHoliday)
        {
            // Fixed New Year and Christmas for the current year plus the rolling weekday, all on
            // the application's default city.
            Insert(new HolidayDto { IdHolidays = PortalDemoIds.Id(15, 1), Name = "Ano Novo", Day = 1, Month = 1, Year = today.Year, Fixed = true, HolidayCity = AppIdentifiers.idCity });
            Insert(new HolidayDto { IdHolidays = PortalDemoIds.Id(15, 2), Name = "Natal", Day = 25, Month = 12, Year = today.Year, Fixed = true, HolidayCity = AppIdentifiers.idCity });
            Insert(new HolidayDto { IdHolidays = PortalDemoIds.Id(15, 3), Name = "Feriado demo", Day = rollingHoliday.Day, Month = rollingHoliday.Month, Year = rollingHoliday.Year, Fixed = false, HolidayCity = AppIdentifiers.idCity });
        }

        private void SeedClockings(DateTime start, DateTime today, DateTime holiday)
        {
            foreach (DateTime day in EachDay(start, today))
            {
                bool weekend = day.DayOfWeek == DayOfWeek.Saturday || day.DayOfWeek == DayOfWeek.Sunday;
                bool overtime = _overtimeSaturdays.Contains(day.Date);
                // Sundays and the holiday get no clockings. Saturdays go on so the overtime
                // Saturdays can be seeded.
                if (weekend && day.DayOfWeek != DayOfWeek.Saturday) continue;
                if (day.Date == holiday.Date) continue;
                for (int employeeIndex = 1; employeeIndex <= 30; employeeIndex++)
                {
                    // Employees 27 to 30 never clock: 27 and 28 are disabled, and 29 and 30 have
                    // no profile period.
                    if (employeeIndex >= 27) continue;
                    if (weekend && !overtime) continue;
                    // On an overtime Saturday only employees 1 to 4 work, from 08:02 to 13:00.
                    if (weekend && employeeIndex > 4) continue;
                    bool night = employeeIndex >= 21 && employeeIndex <= 24;
                    // Employees 7 and 14 arrive late at 09:12 on weekdays; 21 is a multiple of 7
                    // but works nights and is exempt.
                    bool late = !night && !weekend && employeeIndex % 7 == 0;
                    // Employees 11 and 22 lose their exit on weekdays whose day of month is a
                    // multiple of 5.
                    bool missingExit = !weekend && employeeIndex % 11 == 0 && day.Day % 5 == 0;
                    // Employees 9 and 18 get unapproved manual clockings yesterday.
                    bool pending = !weekend && employeeIndex % 9 == 0 && day.Date == today.AddDays(-1);
                    Guid employeeId = PortalDemoIds.Id(2, employeeIndex);
                    // Day entries are at 08:02, or 09:12 when late, and weekday exits at 17:32.
                    // Night shifts run from 22:05 to 06:30 the next day.
                    DateTime entry = night ? At(day, 22, 5) : At(day, late ? 9 : 8, late ? 12 : 2);
                    DateTime exit = night ? At(day.AddDays(1), 6, 30) : At(day, weekend ? 13 : 17, weekend ? 0 : 32);
                    AddTimeMovement(employeeId, entry, true, pending, night);
                    // A night exit that would fall tomorrow is left out, so tonight's shift stays
                    // open.
                    if (!missingExit && exit.Date <= today) AddTimeMovement(employeeId, exit, false, pending, night);
                }
            }
        }

        private void AddTimeMovement(Guid employeeId, DateTime when, bool entry, bool pending, bool night)
        {
            // Each call takes the next slot 27 index. Pending movements stay unapproved at level 0
            // with insert type 1, and employee 8's day movements are marked as telework.
            Insert(new MovementDto
            {
                IdMoviments = PortalDemoIds.Id(27, _movementIndex++),
                IdEmployee = employeeId,
                Date = when,
                Day = when.Day,
                Month = when.Month,
                Year = when.Year,
                MovimentType = entry ? AppIdentifiers.idMovimentsTypeEntryWork : AppIdentifiers.idMovimentsTypeExitWork,
                IdMovimentsDirection = entry ? AppIdentifiers.idMovimentsDirectionEntry : AppIdentifiers.idMovimentsDirectionExit,
                Device = PortalDemoIds.Id(18, entry ? 1 : 2),
                IdDoor = AppIdentifiers.idDoors,
                IsTimeMoviment = true,
                IsAccessMoviment = false,
                IsTelework = !night && employeeId == PortalDemoIds.Id(2, 8),
                Approved = !pending,
                ApprovedBySuperior = !pending,
                AprovmentLevel = pending ? 0 : 1,
                InsertType = pending ? 1 : 0,
                DriveMovement = pending || employeeId == PortalDemoIds.Id(2, 4) || employeeId == PortalDemoIds.Id(2, 5) || employeeId == PortalDemoIds.Id(2, 15),
                IdZones = PortalDemoIds.Id(16, night ? 2 : 1),
                DateAdd = when
            });
        }

        private void SeedAccess(DateTime start, DateTime today)
        {
            foreach (DateTime day in EachDay(start, today))
            {
                // Employees 1 to 12 pass the access reader on weekdays at 08:01 and 17:40;
                // employee 1 has no exit today.
                if (day.DayOfWeek == DayOfWeek.Saturday || day.DayOfWeek == DayOfWeek.Sunday) continue;
                for (int employeeIndex = 1; employeeIndex <= 12; employeeIndex++)
                {
                    Guid employeeId = PortalDemoIds.Id(2, employeeIndex);
                    bool missingExit = employeeIndex == 1 && day.Date == today.Date;
                    AddAccessMovement(employeeId, At(day, 8, 1), true);
                    if (!missingExit) AddAccessMovement(employeeId, At(day, 17, 40), false);
                }
            }
        }

        private void AddAccessMovement(Guid employeeId, DateTime when, bool entry)
        {
            // Access rows use slot 50 and device 3 and are flagged as access movements, not time
            // movements.
            Insert(new MovementDto
            {
                IdMoviments = PortalDemoIds.Id(50, _accessMovementIndex++),
                IdEmployee = employeeId,
                Date = when,
                Day = when.Day,
                Month = when.Month,
                Year = when.Year,
                MovimentType = entry ? AppIdentifiers.idMovimentsTypeEntryWork : AppIdentifiers.idMovimentsTypeExitWork,
                IdMovimentsDirection = entry ? AppIdentifiers.idMovimentsDirectionEntry : AppIdentifiers.idMovimentsDirectionExit,
                Device = PortalDemoIds.Id(18, 3),
                IdDoor = AppIdentifiers.idDoors,
                IsTimeMoviment = false,
                IsAccessMoviment = true,
                Approved = true,
                ApprovedBySuperior = true,
                InsertType = 0,
                IdZones = PortalDemoIds.Id(16, 1),
                DateAdd = when
            });
        }

        private void SeedAbsences(DateTime today)
        {
            // Employee 6 is on a three-day sick leave that starts on the weekday on or before 12
            // days back; the end is two calendar days later.
            DateTime sickStart = FindWeekday(today.AddDays(-12));
            Insert(new AbsenceDto { IdAbsences = PortalDemoIds.Id(28, 1), IdEmployees = PortalDemoIds.Id(2, 6), StartDate = sickStart, EndDate = sickStart.AddDays(2), DateOfProccess = sickStart, NumberDays = 3, Reason = PortalDemoIds.Id(14, 1), Comments = "Baixa de 3 dias", Justify = "Atestado", Approved = true, ApprovedBySuperior = true });
            // Employee 7 has one approved unjustified absence about four days back. Employee 8 has
            // a training absence about two days back that is still waiting for approval.
            Insert(new AbsenceDto { IdAbsences = PortalDemoIds.Id(28, 2), IdEmployees = PortalDemoIds.Id(2, 7), StartDate = FindWeekday(today.AddDays(-4)), EndDate = FindWeekday(today.AddDays(-4)), DateOfProccess = today.AddDays(-4), NumberDays = 1, Reason = PortalDemoIds.Id(14, 2), Comments = "Falta injustificada", Approved = true, ApprovedBySuperior = true });
            Insert(new AbsenceDto { IdAbsences = PortalDemoIds.Id(28, 3), IdEmployees = PortalDemoIds.Id(2, 8), StartDate = FindWeekday(today.AddDays(-2)), EndDate = FindWeekday(today.AddDays(-2)), DateOfProccess = today.AddDays(-2), NumberDays = 1, Reason = PortalDemoIds.Id(14, 3), Comments = "À espera de aprovação", Justify = "Formação externa", Approved = false, ApprovedBySuperior = false });
        }

        private void SeedVacations(DateTime today)
        {
            // The approved vacation starts on the first weekday of this month. On the 2nd of a
            // month that began on a Saturday, Monday the 3rd is after today, so the start becomes
            // the weekday on or before five days back.
            DateTime startDate = new DateTime(today.Year, today.Month, 1);
            if (startDate > today) startDate = today.AddDays(-5);
            while (startDate.DayOfWeek == DayOfWeek.Saturday || startDate.DayOfWeek == DayOfWeek.Sunday) startDate = startDate.AddDays(1);
            if (startDate > today) startDate = FindWeekday(today.AddDays(-5));
            // Ends four days after the start but never after today, while NumberDays stays 5.
            DateTime endDate = startDate.AddDays(4);
            if (endDate > today) endDate = today;
            Insert(new VacationDto { IdVacations = PortalDemoIds.Id(29, 1), IdEmployees = PortalDemoIds.Id(2, 9), StartDate = startDate, EndDate = endDate, DateOfProccess = startDate, NumberDays = 5, Observations = "Férias aprovadas", Approved = true, ApprovedByAdmin = true, ApprovedBySuperior = true, TypeVacation = AppIdentifiers.idVacationsDay, IdVacationsType = AppIdentifiers.idVacationsDay });
            // Employee 10 has a single pending day about three days back. Employee 11 has a
            // five-day August request from last year, approved only by the superior.
            Insert(new VacationDto { IdVacations = PortalDemoIds.Id(29, 2), IdEmployees = PortalDemoIds.Id(2, 10), StartDate = FindWeekday(today.AddDays(-3)), EndDate = FindWeekday(today.AddDays(-3)), DateOfProccess = today.AddDays(-3), NumberDays = 1, Observations = "Pedido por validar", Approved = false, ApprovedByAdmin = false, ApprovedBySuperior = false, TypeVacation = AppIdentifiers.idVacationsDay, IdVacationsType = AppIdentifiers.idVacationsDay });
            Insert(new VacationDto { IdVacations = PortalDemoIds.Id(29, 3), IdEmployees = PortalDemoIds.Id(2, 11), StartDate = new DateTime(today.Year - 1, 8, 10), EndDate = new DateTime(today.Year - 1, 8, 14), DateOfProccess = new DateTime(today.Year - 1, 7, 1), NumberDays = 5, Observations = "Pedido do ano anterior", Old = true, Approved = false, ApprovedByAdmin = false, ApprovedBySuperior = true, TypeVacation = AppIdentifiers.idVacationsDay, IdVacationsType = AppIdentifiers.idVacationsDay });
        }

        private void SeedScheduleChanges(DateTime today)
        {
            Guid first = PortalDemoIds.Id(19, 1);
            Guid second = PortalDemoIds.Id(19, 2);
            // Employees 12 to 15 change schedule on the weekdays on or before 2, 4, 6 and 8 days
            // back. The first two are pending and the last two approved, and even indexes switch
            // to the night schedule.
            for (int index = 1; index <= 4; index++)
            {
                DateTime day = FindWeekday(today.AddDays(-index * 2));
                Insert(new ScheduleChangeDto { IdSchedulesChange = PortalDemoIds.Id(49, index), IdEmployee = PortalDemoIds.Id(2, 11 + index), Date = day, Day = day.Day, Month = day.Month, Year = day.Year, IdScheduleBefore = first, IdScheduleAfter = index % 2 == 0 ? second : first, Comments = index <= 2 ? "Troca por aprovar" : "Troca aprovada", Status = index > 2 ? 1 : 0 });
            }
        }

        private void SeedAiSchedules(DateTime today)
        {
            Guid first = PortalDemoIds.Id(19, 1);
            Guid second = PortalDemoIds.Id(19, 2);
            // Covers each weekday of the current month, future days included.
            DateTime start = new DateTime(today.Year, today.Month, 1);
            DateTime end = start.AddMonths(1).AddDays(-1);
            int index = 1;
            foreach (int employeeIndex in new[] { 3, 4 })
            {
                Guid employeeId = PortalDemoIds.Id(2, employeeIndex);
                for (DateTime day = start; day <= end; day = day.AddDays(1))
                {
                    if (day.DayOfWeek == DayOfWeek.Saturday || day.DayOfWeek == DayOfWeek.Sunday) continue;
                    // Even days take the night schedule and odd days the morning one; employee 3's
                    // days 1 to 7 are marked manual.
                    Insert(new AiScheduleDto { Id = PortalDemoIds.Id(56, index++), IdEmployee = employeeId, IdSchedule = day.Day % 2 == 0 ? second : first, Date = day, IsManual = employeeIndex == 3 && day.Day <= 7 });
                }
            }
        }

        private void SeedAudit(DateTime today)
        {
            // Eight audit rows by employee 3, one for each of the last eight days, alternating
            // updates of employees with consultations of movements.
            for (int index = 1; index <= 8; index++)
            {
                Insert(new AuditLogDto { Id = PortalDemoIds.Id(36, index), IdEmployees = PortalDemoIds.Id(2, 3), App = "Portal", IpAddress = "10.0.0.15", TableName = index % 2 == 0 ? "Employees" : "Moviments", RecordId = PortalDemoIds.Id(2, index), Action = index % 2 == 0 ? "Update" : "Consult", ActionDate = today.AddDays(-index), OldValues = "{}", NewValues = "{}", OperationType = "Demo", OperationResult = "Ok", PageName = index % 2 == 0 ? "Employees" : "Movements", Browser = "Edge", Device = "Desktop" });
            }
        }

        private void SeedTemperature(DateTime today)
        {
            for (int index = 1; index <= 6; index++)
            {
                // Six readings by the access reader for employees 1 to 6; employee 2 reads 38.2
                // and the others 36.4.
                Insert(new TemperatureRecordDto { IdTemperatureRecord = PortalDemoIds.Id(37, index), IdEmployees = PortalDemoIds.Id(2, index), IdDevices = PortalDemoIds.Id(18, 3), Date = today.AddDays(-index), Number = 1000 + index, Mask = 1, Temperature = index == 2 ? 38.2 : 36.4 });
            }
        }

        private void SeedSms(DateTime today)
        {
            // Employee 3 sends four messages to employees 1 to 4. The even ones are confirmed two
            // minutes later and answered after ten minutes.
            for (int index = 1; index <= 4; index++)
            {
                Guid id = PortalDemoIds.Id(38, index);
                Insert(new ManualSmsDto { IdManualSMS = id, IdEmployeesWhoSent = PortalDemoIds.Id(2, 3), IdEmployeesWhoReceived = PortalDemoIds.Id(2, index), Number = "91000000" + index, Message = "Mensagem demo " + index, DateSend = today.AddDays(-index), DateConfirmation = index % 2 == 0 ? (DateTime?)today.AddDays(-index).AddMinutes(2) : null });
                if (index % 2 == 0) Insert(new ManualSmsResponseDto { IdManualSMSResponses = PortalDemoIds.Id(57, index), IdManualSMS = id, Number = "91000000" + index, Message = "Resposta demo", DateReceived = today.AddDays(-index).AddMinutes(10) });
            }
        }

        private void SeedHourPackages(DateTime today)
        {
            // Resume rows share slot 34 with the packages that SeedWindow cleared, so they are
            // cleared here before both are rewritten.
            DeleteSlot("HoursPackageResume", "IdHoursPackageResume", 34);
            for (int index = 1; index <= 6; index++)
            {
                // Balances run from -120 to 180 in steps of 60 for employees 1 to 6. The four
                // resumes for employees 3 to 6 total 120 to 210 and are unapproved.
                Insert(new HourPackageDto { IdHoursPackage = PortalDemoIds.Id(34, index), IdEmployee = PortalDemoIds.Id(2, index), Date = new DateTime(today.Year, today.Month, 1), Month = today.Month, Year = today.Year, Balance = (index - 3) * 60 });
                if (index <= 4) Insert(new HourPackageResumeDto { IdHoursPackageResume = PortalDemoIds.Id(34, 20 + index), IdEmployee = PortalDemoIds.Id(2, index + 2), Total = 90 + (index * 30), Date = today.AddDays(-index), Day = today.AddDays(-index).Day, Month = today.AddDays(-index).Month, Year = today.AddDays(-index).Year, Approved = false, Manual = true, JustificationByEmployee = false, NotesByEmployee = string.Empty });
            }
        }

        private void SeedTruck(DateTime today)
        {
            for (int index = 1; index <= 3; index++)
            {
                // Employees 13 to 15 get this month's truck entries with quantities 1 to 3 and 90
                // to 270 weekday minutes; only the first has no Saturday minutes.
                Insert(new TruckStationDto { IdTruckStation = PortalDemoIds.Id(35, index), IdEmployee = PortalDemoIds.Id(2, 12 + index), Year = today.Year, Month = today.Month, Quantity = index, WeekdayMinutesConsumed = index * 90, SaturdayMinutesConsumed = index == 1 ? 0 : 45, IdCreatedByEmployee = PortalDemoIds.Id(2, 3) });
            }
        }

        private void SeedModules()
        {
            // Reference rows use InsertIfMissing, while rows in slots already cleared by
            // SeedWindow are written with Insert.
            SeedExpenses();
            SeedMessages();
            SeedCanteen();
            SeedTraining();
            SeedSurveys();
            SeedRecruitment();
            SeedVisitorsAndSport();
            SeedParksAndSpaces();
            SeedTasksAndCounts();
            SeedCoveragePages();
        }

        private void SeedExpenses()
        {
            for (int index = 1; index <= 3; index++)
            {
                InsertIfMissing(PortalDemoIds.Id(30, index), new ExpenseTypeDto { Id = PortalDemoIds.Id(30, index), Name = index == 1 ? "Deslocação" : (index == 2 ? "Refeição" : "Estadia") });
            }
            DateTime today = DateTime.Today;
            // Three expenses for employees 4 to 6 at status 0, 1 and 2; only the last is paid.
            Insert(new ExpenseDto { Id = PortalDemoIds.Id(31, 1), IdEmployees = PortalDemoIds.Id(2, 4), IdExpenseTypes = PortalDemoIds.Id(30, 1), Description = "Deslocação a cliente", RequestedValue = 42.50m, ApprovedValue = 0, Status = 0, Paid = false, RequestDate = today.AddDays(-3) });
            Insert(new ExpenseDto { Id = PortalDemoIds.Id(31, 2), IdEmployees = PortalDemoIds.Id(2, 5), IdExpenseTypes = PortalDemoIds.Id(30, 2), Description = "Almoço de serviço", RequestedValue = 18, ApprovedValue = 18, Status = 1, Paid = false, RequestDate = today.AddDays(-8) });
            Insert(new ExpenseDto { Id = PortalDemoIds.Id(31, 3), IdEmployees = PortalDemoIds.Id(2, 6), IdExpenseTypes = PortalDemoIds.Id(30, 3), Description = "Hotel", RequestedValue = 90, ApprovedValue = 90, Status = 2, Paid = true, RequestDate = today.AddDays(-15), ExpectedPaymentDate = today.AddDays(-5) });
        }

        private void SeedMessages()
        {
            DateTime today = DateTime.Today;
            for (int index = 1; index <= 3; index++)
            {
                // Warnings for employees 1 to 3 are published 3, 6 and 9 days back, and news items
                // run from 9, 8 and 7 days back to 20 days ahead. Material requests come from
                // employees 3 to 5, with the third at status 1.
                InsertIfMissing(PortalDemoIds.Id(32, index), new WarningDto { IdWarnings = PortalDemoIds.Id(32, index), IdEmployees = PortalDemoIds.Id(2, index), Title = "Aviso " + index, Description = "Texto de aviso demo " + index, PublishDate = today.AddDays(-index * 3), EntryDate = today.AddDays(-index * 3) });
                InsertIfMissing(PortalDemoIds.Id(33, index), new NewDto { IdNews = PortalDemoIds.Id(33, index), Name = index == 1 ? "Reunião geral" : (index == 2 ? "Novo horário da cantina" : "Simulacro"), Description = "Notícia demo " + index, Start = today.AddDays(-10 + index), Stop = today.AddDays(20) });
                InsertIfMissing(PortalDemoIds.Id(58, index), new MaterialRequestDto { IdMaterialRequest = PortalDemoIds.Id(58, index), IdEmployees = PortalDemoIds.Id(2, index + 2), Description = "Pedido de material " + index, Status = index == 3 ? 1 : 0, IdMaterialRequestOptions = PortalDemoIds.Id(10, index), Size = "M", Quantity = "1" });
            }
        }

        private void SeedCanteen()
        {
            InsertIfMissing(PortalDemoIds.Id(42, 1), new CanteenPlateTypeDto { Id = PortalDemoIds.Id(42, 1), Name = "Sopa" });
            InsertIfMissing(PortalDemoIds.Id(42, 2), new CanteenPlateTypeDto { Id = PortalDemoIds.Id(42, 2), Name = "Prato" });
            InsertIfMissing(PortalDemoIds.Id(42, 3), new CanteenPlateDto { Id = PortalDemoIds.Id(42, 3), IdCanteenPlatesType = PortalDemoIds.Id(42, 1), Name = "Caldo verde" });
            InsertIfMissing(PortalDemoIds.Id(42, 4), new CanteenPlateDto { Id = PortalDemoIds.Id(42, 4), IdCanteenPlatesType = PortalDemoIds.Id(42, 2), Name = "Frango assado" });
            // The lunch menu, open from 12:00 to 14:30, is the menu SeedCanteenReservations refers
            // to.
            InsertIfMissing(PortalDemoIds.Id(42, 5), new CanteenMenuDto { Id = PortalDemoIds.Id(42, 5), Name = "Almoço", StartTime = Clock(12, 0), EndTime = Clock(14, 30) });
            DateTime today = DateTime.Today;
            // Employees 1 to 8 each have one canteen check-in, 1 to 8 days back, at offsets 21 to
            // 28 of slot 42.
            for (int index = 1; index <= 8; index++)
            {
                Insert(new CanteenMovementDto { IdCanteenMovements = PortalDemoIds.Id(42, 20 + index), IdEmployees = PortalDemoIds.Id(2, index), Date = today.AddDays(-index), TypeMovement = "CheckIn" });
            }
        }

        private void SeedTraining()
        {
            string[] names = { "Segurança no trabalho", "Primeiros socorros", "RGPD", "Condução de empilhador" };
            for (int index = 1; index <= 4; index++)
            {
                // Courses 1 and 2 are mandatory and course 3 is online; each defaults to 120
                // minutes.
                InsertIfMissing(PortalDemoIds.Id(43, index), new TrainingCourseDto { IdTrainingCourse = PortalDemoIds.Id(43, index), Name = names[index - 1], Description = "Curso demo", DeliveryType = index == 3 ? TrainingDeliveryType.Online : TrainingDeliveryType.Presential, Area = "Operações", IsMandatory = index <= 2, DefaultMinutes = 120, ReferencePeriod = "1", Initiative = "1", Schedule = "1" });
            }
            int year = DateTime.Today.Year;
            // Employees 1 to 12 get a yearly target of 2400 minutes, tied to the year of the first
            // insert.
            for (int index = 1; index <= 12; index++)
            {
                InsertIfMissing(PortalDemoIds.Id(43, 20 + index), new EmployeeTrainingTargetDto { IdEmployeeTrainingTarget = PortalDemoIds.Id(43, 20 + index), IdEmployee = PortalDemoIds.Id(2, index), Year = year, RequiredMinutes = 2400 });
            }
        }

        private void SeedSurveys()
        {
            DateTime today = DateTime.Today;
            // The survey runs from 20 days back to its due date 10 days ahead; SeedSurveyResults
            // later scores its submissions.
            InsertIfMissing(PortalDemoIds.Id(44, 1), new PerformanceSurveyDto { IdPerformanceSurvey = PortalDemoIds.Id(44, 1), Name = "Avaliação anual", Description = "Inquérito demo", IsActive = true, StartDate = today.AddDays(-20), EndDate = today.AddDays(10), DueDate = today.AddDays(10), Status = 1 });
            for (int index = 1; index <= 4; index++)
            {
                // Four active questions are attached to the survey in display order 1 to 4, all
                // required.
                InsertIfMissing(PortalDemoIds.Id(44, 10 + index), new PerformanceSurveyQuestionDto { IdPerformanceSurveyQuestion = PortalDemoIds.Id(44, 10 + index), Code = "Q" + index, QuestionText = "Pergunta demo " + index, Description = "Escala de 1 a 5", QuestionType = 1, IsActive = true });
                InsertIfMissing(PortalDemoIds.Id(44, 20 + index), new PerformanceSurveyQuestionSurveyDto { IdPerformanceSurveyQuestionSurvey = PortalDemoIds.Id(44, 20 + index), IdPerformanceSurvey = PortalDemoIds.Id(44, 1), IdPerformanceSurveyQuestion = PortalDemoIds.Id(44, 10 + index), DisplayOrder = index, IsRequired = true });
            }
        }

        private void SeedRecruitment()
        {
            string[] stages = { "Triagem", "Entrevista", "Oferta", "Contratado" };
            for (int index = 1; index <= 4; index++)
            {
                // Four pipeline stages in sort order; only the first is the default.
                InsertIfMissing(PortalDemoIds.Id(45, index), new RecruitmentPipelineStageDto { IdRecruitmentPipelineStage = PortalDemoIds.Id(45, index), Name = stages[index - 1], SortOrder = index, IsDefault = index == 1 });
            }
            InsertIfMissing(PortalDemoIds.Id(45, 11), new RecruitmentVacancyDto { IdRecruitmentVacancy = PortalDemoIds.Id(45, 11), JobTitle = "Técnico de produção", IdDepartment = PortalDemoIds.Id(1, 2), Status = RecruitmentVacancyStatus.Open, Language = "pt-PT", SalaryRange = "1200-1500", Tone = string.Empty, CompanyContext = string.Empty, CompanyDescription = "Vaga demo aberta" });
            InsertIfMissing(PortalDemoIds.Id(45, 12), new RecruitmentVacancyDto { IdRecruitmentVacancy = PortalDemoIds.Id(45, 12), JobTitle = "Operador logístico", IdDepartment = PortalDemoIds.Id(1, 3), Status = RecruitmentVacancyStatus.Open, Language = "pt-PT", SalaryRange = "1000-1200", Tone = string.Empty, CompanyContext = string.Empty, CompanyDescription = "Vaga demo em entrevistas" });
            InsertIfMissing(PortalDemoIds.Id(45, 13), new RecruitmentVacancyDto { IdRecruitmentVacancy = PortalDemoIds.Id(45, 13), JobTitle = "Assistente administrativo", IdDepartment = PortalDemoIds.Id(1, 1), Status = RecruitmentVacancyStatus.Closed, Language = "pt-PT", SalaryRange = string.Empty, Tone = string.Empty, CompanyContext = string.Empty, CompanyDescription = "Vaga demo fechada" });
            // Candidates 1 to 3 apply to vacancy 11, 4 to 6 to vacancy 12, and 7 and 8 to the
            // closed vacancy 13; stages rotate 1 to 4.
            for (int index = 1; index <= 8; index++)
            {
                Guid vacancyId = PortalDemoIds.Id(45, index <= 3 ? 11 : (index <= 6 ? 12 : 13));
                InsertIfMissing(PortalDemoIds.Id(46, index), new RecruitmentCandidateDto { IdRecruitmentCandidate = PortalDemoIds.Id(46, index), IdRecruitmentVacancy = vacancyId, IdRecruitmentPipelineStage = PortalDemoIds.Id(45, ((index - 1) % 4) + 1), CandidateName = "Candidato " + index, Email = string.Format("candidato{0}@example.com", index), Phone = "93000000" + index, Source = "Portal", Notes = "Candidatura demo" });
            }
        }

        private void SeedVisitorsAndSport()
        {
            DateTime today = DateTime.Today;
            // Visitors are numbered 5001 to 5010. The first eight are allowed in and get a sport
            // plan below.
            for (int index = 1; index <= 10; index++)
            {
                InsertIfMissing(PortalDemoIds.Id(40, index), new VisitorDto { IdVisitors = PortalDemoIds.Id(40, index), Number = 5000 + index, Name = "Visitante " + index, AllowAcess = index <= 8, Active = true, IdCardProfile = AppIdentifiers.idCardProfile, IdDocuments = AppIdentifiers.idDocuments, IdUsers = AppIdentifiers.idUsers, CompanyDecrypt = index <= 6 ? "Cliente Norte" : "Cliente Sul" });
            }
            for (int index = 1; index <= 8; index++)
            {
                InsertIfMissing(PortalDemoIds.Id(40, 20 + index), new VisitorSportDto { IdVisitorsSport = PortalDemoIds.Id(40, 20 + index), IdVisitors = PortalDemoIds.Id(40, index), DaillyEntries = 1, WeekEntries = 3, StartDate = today.AddMonths(-1), EndDate = today.AddMonths(2) });
            }
        }

        private void SeedParksAndSpaces()
        {
            DateTime today = DateTime.Today;
            InsertIfMissing(PortalDemoIds.Id(47, 1), new ParkingLotDto { IdParkingLots = PortalDemoIds.Id(47, 1), Name = "Parque sede", Description = "Parque demo", MaxCapacity = 80, ActualOcupation = 12, Active = true });
            for (int index = 1; index <= 4; index++)
            {
                // Four tickets from the park terminal, issued at 08:00 one to four days back. The
                // first is still inside and unpaid; the others paid 2.50 at 17:00.
                Insert(new ParkTicketDto { IdParkTickets = PortalDemoIds.Id(47, 10 + index), IdDevices = PortalDemoIds.Id(18, 4), IssuedAt = today.AddDays(-index).AddHours(8), AlreadyEnter = 1, AlreadyExit = index == 1 ? 0 : 1, PaidAt = index == 1 ? (DateTime?)null : today.AddDays(-index).AddHours(17), AmountPaid = index == 1 ? (decimal?)null : 2.50m });
            }
            InsertIfMissing(PortalDemoIds.Id(48, 1), new SpaceDto { IdSpaces = PortalDemoIds.Id(48, 1), Name = "Edifício A", Code = "A", Active = true, StartDate = today.AddMonths(-1), EndDate = today.AddYears(1), MinDuration = 30, MaxDuration = 180 });
            InsertIfMissing(PortalDemoIds.Id(48, 2), new SpaceDto { IdSpaces = PortalDemoIds.Id(48, 2), Name = "Edifício B", Code = "B", Active = true, StartDate = today.AddMonths(-1), EndDate = today.AddYears(1), MinDuration = 30, MaxDuration = 120 });
            // Rooms 1 and 2 belong to building A and room 3 to building B.
            for (int index = 1; index <= 3; index++)
            {
                InsertIfMissing(PortalDemoIds.Id(48, 10 + index), new RoomDto { IdRooms = PortalDemoIds.Id(48, 10 + index), IdSpaces = PortalDemoIds.Id(48, index == 3 ? 2 : 1), Name = "Sala " + index, Code = "S" + index, Active = true, StartDate = today.AddMonths(-1), EndDate = today.AddYears(1), MinDuration = 30, MaxDuration = 120 });
            }
        }

        private void SeedTasksAndCounts()
        {
            DateTime today = DateTime.Today;
            for (int index = 1; index <= 4; index++)
            {
                // Tasks TAR1 to TAR4 are owned by employees 1 to 4. Their codes are the work codes
                // used in SeedTaskWorkCodeMovements, and their identifiers are the ones
                // SeedTaskOperations links to sectors and movements.
                InsertIfMissing(PortalDemoIds.Id(39, index), new TaskManagementDto { IdTaskManagement = PortalDemoIds.Id(39, index), IdTaskManagementProfile = AppIdentifiers.idTaskManagementProfileTask, IdEmployees = PortalDemoIds.Id(2, index), IdCostCenter = PortalDemoIds.Id(5, 1), IdParent = null, Code = "TAR" + index, Name = "Tarefa demo " + index, Active = 1, Observations = "Tarefa de demonstração", MinNumberEmployees = 1, MaxNumberEmployees = 4 });
            }
            for (int index = 1; index <= 6; index++)
            {
                // People counts on the access reader at 09:00 for six days back. Day 2 holds 45
                // entries and 10 exits, the other days 8 and 6.
                Insert(new CountPeopleDto { IdCountPeople = PortalDemoIds.Id(53, index), IdDevices = PortalDemoIds.Id(18, 3), RegisterDate = today.AddDays(-index).AddHours(9), EntryValue = index == 2 ? 45 : 8, ExitValue = index == 2 ? 10 : 6, TypeRegister = 0 });
            }
        }

        private void AssignMissingEmployeePhotos()
        {
            // When no embedded photo matches, one failure is counted and no employee gets a photo.
            List<DemoPhoto> demoPhotos = LoadDemoPhotos(DemoPhotoPrefix);
            if (demoPhotos.Count == 0)
            {
                _logic.Log.Error("Portal demo photo files were not found.", null);
                _failures++;
                return;
            }

            // Photos are split by the character after the prefix: m goes to the male pool and any
            // other character to the female pool.
            List<DemoPhoto> malePhotos = demoPhotos.Where(photo => IsMaleDemoPhoto(photo.FileName)).ToList();
            List<DemoPhoto> femalePhotos = demoPhotos.Where(photo => !IsMaleDemoPhoto(photo.FileName)).ToList();

            List<EmployeeDto> employees;
            try
            {
                // All employees are read, not only demo ones; ShouldAssignDemoPhoto decides each
                // case.
                employees = _logic.CrudService.GetAll<EmployeeDto>()?.ToList() ?? new List<EmployeeDto>();
            }
            catch (Exception ex)
            {
                _failures++;
                _logic.Log.Error("Portal demo could not read employees for photos.", ex);
                return;
            }

            List<EmployeeDto> candidates = new List<EmployeeDto>();
            foreach (EmployeeDto employee in employees)
            {
                if (employee == null || employee.IdEmployees == Guid.Empty || employee.DeletedAt.HasValue) continue;
                if (ShouldAssignDemoPhoto(employee))
                {
                    candidates.Add(employee);
                }
            }

            // Stable order keeps each profile photo persistent across daily re-seeds.
            candidates.Sort((left, right) =>
            {
                // Employees are ordered by number, with ties broken by identifier, so the repeat
                // rule below compares the same neighbours on every run.
                int byNumber = left.Number.CompareTo(right.Number);
                return byNumber != 0 ? byNumber : left.IdEmployees.CompareTo(right.IdEmployees);
            });
            // Keeps the last index picked for each gender, so two employees next to each other in
            // this order do not get the same picture.
            Dictionary<int, int> lastPhotoByGenderBucket = new Dictionary<int, int>();
            foreach (EmployeeDto employee in candidates)
            {
                bool female = employee.Gender == 1;
                List<DemoPhoto> sameGenderPhotos = female ? femalePhotos : malePhotos;
                // An empty gender pool falls back to the whole photo set.
                if (sameGenderPhotos.Count == 0) sameGenderPhotos = demoPhotos;

                int genderBucket = female ? 1 : 0;
                // StableIndex keeps each employee's pick the same across runs. When the pick
                // equals the previous one in the same pool and more than one photo exists, the
                // next photo is taken, wrapping to 0 after the last.
                int photoIndex = StableIndex(employee.IdEmployees, sameGenderPhotos.Count);
                if (lastPhotoByGenderBucket.TryGetValue(genderBucket, out int previousPhotoIndex)
                    && previousPhotoIndex == photoIndex
                    && sameGenderPhotos.Count > 1)
                {
                    photoIndex = (photoIndex + 1) % sameGenderPhotos.Count;
                }

                lastPhotoByGenderBucket[genderBucket] = photoIndex;
                DemoPhoto selection = sameGenderPhotos[photoIndex];
                ReplaceEmployeePhoto(employee.IdEmployees, selection.FileName, selection.Bytes);
            }
        }

        private bool ShouldAssignDemoPhoto(EmployeeDto employee)
        {
            // Already-demo Photo values qualify at once. Demo photos are therefore rewritten on
            // every run, with the same choice each time. Other values, empty or placeholder ones
            // too, qualify by the stored pictures below.
            if (IsDemoPhotoFile(employee.Photo)) return true;
            try
            {
                // Looks up the employee's stored pictures by the employee column.
                List<EmployeePictureDto> pictures = _logic.CrudService.GetByColumn<EmployeePictureDto>(employee.IdEmployees, nameof(EmployeePictureDto.IdEmployee));
                // No undeleted picture with bytes, including no rows at all, means the employee
                // has no real photo and qualifies.
                if (pictures == null || !pictures.Exists(picture => !picture.DeletedAt.HasValue && picture.ImageBytes != null && picture.ImageBytes.Length > 0)) return true;
                // Otherwise only an undeleted picture with a demo name qualifies, so uploaded
                // photos stay in place.
                return pictures.Exists(picture => !picture.DeletedAt.HasValue && IsDemoPhotoFile(picture.ImageName));
            }
            catch (Exception ex)
            {
                _logic.Log.Error(string.Format("Portal demo could not read the photo of employee {0}.", employee.IdEmployees), ex);
                // A read error leaves this employee out of the run; it is logged but not counted.
                return false;
            }
        }

        private void ReplaceEmployeePhoto(Guid employeeId, string fileName, byte[] bytes)
        {
            try
            {
                // All of the employee's picture rows are removed first, so only the new picture
                // remains after the add.
                _logic.CrudService.DeleteByColumn<EmployeePictureDto>(employeeId, nameof(EmployeePictureDto.IdEmployee));
                if (!_logic.CrudService.Add(new EmployeePictureDto { IdEmployeesPictures = Guid.NewGuid(), IdEmployee = employeeId, ImageName = fileName, ImageBytes = bytes }))
                {
                    _failures++;
                    _logic.Log.Error(string.Format("Portal demo did not insert the photo of employee {0}.", employeeId), null);
                    return;
                }
                // The photo column gets the file name only after the picture row has been added.
                _logic.ExecuteCustom(string.Format("UPDATE [Employees] SET [photo] = '{0}' WHERE [idEmployees] = '{1}'", fileName, employeeId));
            }
            catch (Exception ex)
            {
                _failures++;
                _logic.Log.Error(string.Format("Portal demo could not store the photo of employee {0}.", employeeId), ex);
            }
        }

        private static bool IsDemoPhotoFile(string photo)
        {
            // Null or blank values never count as demo files.
            if (string.IsNullOrWhiteSpace(photo)) return false;
            // Trims the value and keeps only the file-name part, so a stored path whose last
            // segment starts with the prefix counts.
            return System.IO.Path.GetFileName(photo.Trim()).StartsWith(DemoPhotoPrefix, StringComparison.OrdinalIgnoreCase);
        }

        private static bool IsMaleDemoPhoto(string fileName)
        {
            // The character right after the prefix decides the result; a name without the prefix,
            // or ending right at it, is not male.
            string normalized = System.IO.Path.GetFileName(fileName);
            int prefixIndex = normalized.IndexOf(DemoPhotoPrefix, StringComparison.OrdinalIgnoreCase);
            int genderPosition = prefixIndex + DemoPhotoPrefix.Length;
            return prefixIndex >= 0 && genderPosition < normalized.Length && char.ToLowerInvariant(normalized[genderPosition]) == 'm';
        }

        /// <summary>Returns a deterministic positive asset index from an employee identifier.</summary>
        private static int StableIndex(Guid employeeId, int count)
        {
            // With zero or one photo the answer is always 0, which also avoids a modulo by zero.
            if (count <= 1) return 0;
            unchecked
            {
                // Folds the 16 identifier bytes into a hash with multiplier 31, letting it wrap,
                // so the same identifier always gives the same hash.
                int hash = 17;
                foreach (byte value in employeeId.ToByteArray()) hash = hash * 31 + value;
                // Negating int.MinValue would overflow back to itself, so it becomes 0 first.
                // Other negatives turn positive, keeping the result between 0 and count minus 1.
                if (hash == int.MinValue) hash = 0;
                if (hash < 0) hash = -hash;
                return hash % count;
            }
        }

        private static List<DemoPhoto> LoadDemoPhotos(string namePrefix)
        {
            System.Reflection.Assembly assembly = typeof(PortalDemoSeeder).Assembly;
            List<DemoPhoto> result = new List<DemoPhoto>();
            // Resource names are visited in ordinal order, so the photo lists, and the indexes
            // into them, stay the same from run to run.
            foreach (string resourceName in assembly.GetManifestResourceNames().OrderBy(name => name, StringComparer.Ordinal))
            {
                // The file name is cut from the last occurrence of the prefix, dropping the
                // namespace part of the resource name.
                int prefixIndex = resourceName.LastIndexOf(DemoPhotoPrefix, StringComparison.OrdinalIgnoreCase);
                if (prefixIndex < 0) continue;
                string fileName = resourceName.Substring(prefixIndex);
                // Keeps only names that begin with the requested prefix and end in .jpg.
                if (!fileName.StartsWith(namePrefix, StringComparison.OrdinalIgnoreCase) || !fileName.EndsWith(".jpg", StringComparison.OrdinalIgnoreCase)) continue;
                using (System.IO.Stream stream = assembly.GetManifestResourceStream(resourceName))
                {
                    if (stream == null) continue;
                    using (System.IO.MemoryStream memory = new System.IO.MemoryStream())
                    {
                        // Copies each resource fully into memory so its stream can be disposed
                        // here.
                        stream.CopyTo(memory);
                        result.Add(new DemoPhoto(fileName, memory.ToArray()));
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Holds the file name and bytes of one embedded photo.
        /// </summary>
        private sealed class DemoPhoto
        {
            public DemoPhoto(string fileName, byte[] bytes) { FileName = fileName; Bytes = bytes; }
            public string FileName { get; }
            public byte[] Bytes { get; }
        }

        private void InsertIfMissing<T>(Guid id, T entity) where T : class
        {
            try
            {
                // A row already stored under the identifier is left untouched, so catalogue rows
                // are inserted once and keep later edits.
                if (_logic.CrudService.Get<T>(id) != null) return;
                Insert(entity);
            }
            catch (Exception ex)
            {
                _failures++;
                _logic.Log.Error(string.Format("Portal demo failed while checking {0} {1}.", typeof(T).Name, id), ex);
            }
        }

        private void Insert<T>(T entity) where T : class
        {
            try
            {
                // The CRUD service reports a refused insert as false, which is counted like an
                // exception.
                if (!_logic.CrudService.Add(entity))
                {
                    _failures++;
                    _logic.Log.Error("Portal demo did not insert " + typeof(T).Name + ".", null);
                }
            }
            catch (Exception ex)
            {
                _failures++;
                _logic.Log.Error("Portal demo failed to insert " + typeof(T).Name + ".", ex);
            }
        }

        private void DeleteSlot(string table, string keyColumn, int slot)
        {
            string prefix = PortalDemoIds.Prefix(slot);
            // Matches the key column's text form against the slot prefix, deleting every row of
            // that slot in the table whatever its index.
            ExecuteDelete(table, "DELETE FROM [" + table + "] WHERE CAST([" + keyColumn + "] AS varchar(36)) LIKE '" + prefix + "%'");
        }

        private void DeleteRowsReferencingSlot(string childTable, string childColumn, string parentTable, string parentColumn, int slot)
        {
            string prefix = PortalDemoIds.Prefix(slot);
            // Deletes child rows whose reference points at any parent row in the slot; callers run
            // it before the parent's DeleteSlot.
            ExecuteDelete(childTable, "DELETE FROM [" + childTable + "] WHERE [" + childColumn + "] IN (SELECT [" + parentColumn + "] FROM [" + parentTable + "] WHERE CAST([" + parentColumn + "] AS varchar(36)) LIKE '" + prefix + "%')");
        }

        private void ExecuteDelete(string description, string sql)
        {
            // Each failure is counted and logged under the given name, and seeding carries on with
            // the next step.
            try { _logic.ExecuteCustom(sql); }
            catch (Exception ex)
            {
                _failures++;
                _logic.Log.Error("Portal demo failed to clear " + description + ".", ex);
            }
        }

        private void TryCalculateStatistics()
        {
            try
            {
                // Employee details are loaded under the service identity only when none are loaded
                // yet. The details are then reloaded, and statistics are computed when a core is
                // present.
                if (_logic.EmployeeDetails == null) _logic.LoadEmployeeDetails("Service", null, AppIdentifiers.idUsers, false);
                _logic.LoadDetails(false, null);
                // Runs after the window and modules are written, so the calculation sees today's
                // demo movements.
                _logic.Core?.calcStatistics();
            }
            catch (Exception ex)
            {
                _failures++;
                _logic.Log.Error("Portal demo statistics calculation failed.", ex);
            }
        }

        /// <summary>
        /// Clock gives a time of day on a fixed base date; At gives the same kind of time on a
        /// chosen day.
        /// </summary>
        private static DateTime Clock(int hour, int minute) { return new DateTime(2000, 1, 1, hour, minute, 0); }
        private static DateTime At(DateTime day, int hour, int minute) { return new DateTime(day.Year, day.Month, day.Day, hour, minute, 0); }
        private static void ApplyWeekdaySchedule(MonthScheduleDto month, int year, int monthNumber, Guid weekdaySchedule)
        {
            // All 31 day properties are written. Weekdays of the month get the given schedule,
            // while weekends and days past the month's end get the application's default schedule;
            // in a 30-day month, Day31 takes the default.
            int days = DateTime.DaysInMonth(year, monthNumber);
            for (int day = 1; day <= 31; day++)
            {
                Guid value = AppIdentifiers.idSchedules;
                if (day <= days)
                {
                    DateTime date = new DateTime(year, monthNumber, day);
                    if (date.DayOfWeek != DayOfWeek.Saturday && date.DayOfWeek != DayOfWeek.Sunday) value = weekdaySchedule;
                }
                // Properties are found by the names Day1 to Day31 through reflection; a missing
                // name is skipped.
                typeof(MonthScheduleDto).GetProperty("Day" + day)?.SetValue(month, value);
            }
        }

        private static IEnumerable<DateTime> EachDay(DateTime start, DateTime endInclusive)
        {
            // Yields each date from start to end, both included, with the time dropped; the window
            // from 30 days back yields 31 days.
            for (DateTime day = start.Date; day <= endInclusive.Date; day = day.AddDays(1)) yield return day;
        }
    }
}
