/*
 * Turns rows from the PHC side into local records through logic.CrudService, and builds meal rows
 * from work-summary aggregates. Each import method loads the existing non-deleted records once,
 * matches each incoming row without regard to case, and then either updates the match or adds a
 * new record. Records that are added successfully are appended to the in-memory lists, so later
 * rows in the same batch find them instead of creating duplicates. The returned counts are
 * successful adds and updates; for menus they also include links that already existed. Employee
 * import is handed straight to PhcApiPortal.ImportEmployees.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using track.application.Dtos.Aggregates;
using track.application.Interfaces;
using track.domain;
using track.domain.Entities;

namespace track.application.Logic.ImportExport
{
    /// <summary>
    /// Operações do PHC Database Portal: refeições, tarefas, artigos e ementas.
    /// </summary>
    public static class PhcDatabasePortal
    {
        /// <summary>
        /// One output row per work-summary record with a positive meal count, built by
        /// BuildMealAllowances.
        /// </summary>
        public sealed class MealRow
        {
            public string Stamp { get; set; } = string.Empty;
            public Guid IdEmployee { get; set; }
            public string EmployeeNumber { get; set; } = string.Empty;
            public string EmployeeName { get; set; } = string.Empty;
            public DateTime Date { get; set; }
            public int Quantity { get; set; }
        }

        /// <summary>
        /// Input row for ImportTasks; ExternalCode falls back to Reference when it holds no usable
        /// value.
        /// </summary>
        public sealed class TaskRow
        {
            public string ExternalCode { get; set; } = string.Empty;
            public string Reference { get; set; } = string.Empty;
            public string ReferenceName { get; set; } = string.Empty;
            public string CostCenterName { get; set; } = string.Empty;
            public string CostCenterCode { get; set; } = string.Empty;
            public string Description { get; set; } = string.Empty;
        }

        public sealed class ArticleRow
        {
            public string Family { get; set; } = string.Empty;
            public string Code { get; set; } = string.Empty;
            public string Name { get; set; } = string.Empty;
        }

        public sealed class CanteenMenuRow
        {
            public DateTime Date { get; set; }
            public string Name { get; set; } = string.Empty;
        }

        /// <summary>
        /// Monta as linhas de refeições a partir das horas de refeição (Meal) do registo de
        /// trabalho: uma linha por registo com refeição > 0.
        /// </summary>
        public static List<MealRow> BuildMealAllowances(ILogicContext logic, IReadOnlyList<Guid> employeeIds, DateTime startDate, DateTime endInclusive)
        {
            List<MealRow> rows = new List<MealRow>();
            // All seven boolean options of the aggregate query are passed as false.
            List<WorkResumeAggregateDto> aggregates = logic.WorkResumeRepository.GetWorkResumeAggregate(
                employeeIds.ToList(),
                startDate,
                endInclusive,
                false,
                false,
                false,
                false,
                false,
                false,
                false);

            // A null or empty result yields an empty list, never null.
            if (aggregates == null || aggregates.Count <= 0)
            {
                return rows;
            }

            foreach (WorkResumeAggregateDto aggregate in aggregates)
            {
                WorkResumeDto workResume = aggregate.WorkResume;
                EmployeeDto employee = aggregate.Employee;
                // Records that lack a summary or an employee, or whose Meal is zero or negative,
                // produce no row.
                if (workResume == null || employee == null || workResume.Meal <= 0)
                {
                    continue;
                }

                string number = ResolveNumber(employee);
                // Stamp is "MA", then the GUID text before its first hyphen, then the summary date
                // as yyyyMMdd. For example, an id beginning "1a2b3c4d-" gives "MA1a2b3c4d"
                // followed by eight date digits. Two summaries for the same employee on the same
                // date therefore share a stamp.
                rows.Add(new MealRow
                {
                    Stamp = "MA" + FirstSegment(employee.IdEmployees) + workResume.Date.ToString("yyyyMMdd", CultureInfo.InvariantCulture),
                    IdEmployee = employee.IdEmployees,
                    EmployeeNumber = number,
                    EmployeeName = employee.Name ?? string.Empty,
                    Date = workResume.Date,
                    Quantity = workResume.Meal
                });
            }

            return rows;
        }

        public static int ImportTasks(ILogicContext logic, IReadOnlyList<TaskRow> rows)
        {
            int count = 0;
            // When AuxiliarTables.CostCenters is not null, this is that same list, so the cost
            // centers added below also appear there.
            List<CostCenterDto> costCenters = logic.AuxiliarTables.CostCenters ?? new List<CostCenterDto>();
            List<TaskManagementDto> tasks = (logic.CrudService.GetAll<TaskManagementDto>() ?? Enumerable.Empty<TaskManagementDto>())
                .Where(t => !t.DeletedAt.HasValue)
                .ToList();

            foreach (TaskRow row in rows)
            {
                // A blank ExternalCode, or one that is "0" or ".", is treated as missing. For
                // example, ExternalCode "0" with Reference "R100" gives code "R100". A row whose
                // code and Reference are both blank is skipped.
                string code = string.IsNullOrWhiteSpace(row.ExternalCode) || row.ExternalCode == "0" || row.ExternalCode == "." ? row.Reference : row.ExternalCode;
                if (string.IsNullOrWhiteSpace(code))
                {
                    continue;
                }

                // The cost center is looked up by code, ignoring case and deleted entries. If it
                // is missing it is created, and if that add fails the whole row is skipped, with
                // no task added or updated.
                CostCenterDto costCenter = costCenters.FirstOrDefault(c => string.Equals(c.Code, row.CostCenterCode, StringComparison.OrdinalIgnoreCase) && !c.DeletedAt.HasValue);
                if (costCenter == null)
                {
                    costCenter = new CostCenterDto { Name = row.CostCenterName, Code = row.CostCenterCode };
                    if (!logic.CrudService.Add(costCenter))
                    {
                        continue;
                    }
                    costCenters.Add(costCenter);
                    // The new cost center is also pushed into the employee-details list when that
                    // list exists.
                    logic.EmployeeDetails.CostCenterList?.Add(costCenter);
                }

                // The first task whose Code equals the resolved code, or whose Code or
                // CodeAuxiliar equals Reference, is treated as the same task.
                TaskManagementDto existing = tasks.FirstOrDefault(t => string.Equals(t.Code, code, StringComparison.OrdinalIgnoreCase)
                    || string.Equals(t.Code, row.Reference, StringComparison.OrdinalIgnoreCase)
                    || string.Equals(t.CodeAuxiliar, row.Reference, StringComparison.OrdinalIgnoreCase));

                // A matched task only has its two names and UpdatedAt refreshed; its cost center
                // and observations keep their old values. It counts only if Update succeeds.
                if (existing != null)
                {
                    existing.Name = row.ReferenceName;
                    existing.NameDevice = row.ReferenceName;
                    existing.UpdatedAt = DateTime.Now;
                    if (logic.CrudService.Update(existing))
                    {
                        count++;
                    }
                    continue;
                }

                TaskManagementDto dto = new TaskManagementDto
                {
                    Code = code,
                    CodeAuxiliar = row.Reference,
                    Name = row.ReferenceName,
                    NameDevice = row.ReferenceName,
                    IdTaskManagementProfile = AppIdentifiers.idTaskManagementProfileTask,
                    IdCostCenter = costCenter.IdCostCenter,
                    Active = 1,
                    Observations = row.Description
                };

                if (logic.CrudService.Add(dto))
                {
                    // Keeping the new task in the list makes a later row with the same code update
                    // it instead of adding a duplicate.
                    tasks.Add(dto);
                    count++;
                }
            }

            return count;
        }

        public static int ImportArticles(ILogicContext logic, IReadOnlyList<ArticleRow> rows)
        {
            int count = 0;
            List<MachineDto> machines = (logic.CrudService.GetAll<MachineDto>() ?? Enumerable.Empty<MachineDto>())
                .Where(m => !m.DeletedAt.HasValue)
                .ToList();
            // Where and ToList apply only to the fallback query. When AuxiliarTables.Sectors is
            // not null, that list is used unfiltered, and new sectors are appended to it.
            List<SectorDto> sectors = logic.AuxiliarTables.Sectors ?? (logic.CrudService.GetAll<SectorDto>() ?? Enumerable.Empty<SectorDto>())
                .Where(s => !s.DeletedAt.HasValue)
                .ToList();
            // New sectors get numbers after the current maximum. For example, existing numbers 1,
            // 4 and 7 give 8, and an empty list starts at 1. The counter advances even when the
            // add fails.
            int nextSectorNumber = sectors.Count == 0 ? 1 : sectors.Max(s => s.Number) + 1;

            foreach (ArticleRow row in rows)
            {
                // Family decides the target. OTIPOOPMAQ rows become machines matched by Code,
                // OTIPOTAREFA rows become sectors matched by CodeEticadata, and any other family
                // is ignored.
                if (string.Equals(row.Family, "OTIPOOPMAQ", StringComparison.OrdinalIgnoreCase))
                {
                    MachineDto machine = machines.FirstOrDefault(m => string.Equals(m.Code, row.Code, StringComparison.OrdinalIgnoreCase));
                    if (machine == null)
                    {
                        machine = new MachineDto { Code = row.Code, Name = row.Name, Active = 1, NameDevice = row.Name };
                        if (logic.CrudService.Add(machine))
                        {
                            machines.Add(machine);
                            count++;
                        }
                    }
                    else
                    {
                        // Updating an existing machine changes Name only; NameDevice keeps its old
                        // value.
                        machine.Name = row.Name;
                        machine.UpdatedAt = DateTime.Now;
                        if (logic.CrudService.Update(machine))
                        {
                            count++;
                        }
                    }

                    continue;
                }

                if (string.Equals(row.Family, "OTIPOTAREFA", StringComparison.OrdinalIgnoreCase))
                {
                    // Sectors are matched on CodeEticadata, not on Number or Name.
                    SectorDto sector = sectors.FirstOrDefault(s => string.Equals(s.CodeEticadata, row.Code, StringComparison.OrdinalIgnoreCase));
                    if (sector == null)
                    {
                        sector = new SectorDto { Number = nextSectorNumber++, Name = row.Name, Active = true, CodeEticadata = row.Code };
                        if (logic.CrudService.Add(sector))
                        {
                            sectors.Add(sector);
                            count++;
                        }
                    }
                    else
                    {
                        sector.Name = row.Name;
                        sector.UpdatedAt = DateTime.Now;
                        if (logic.CrudService.Update(sector))
                        {
                            count++;
                        }
                    }
                }
            }

            return count;
        }

        public static int ImportCanteenMenus(ILogicContext logic, IReadOnlyList<CanteenMenuRow> rows)
        {
            List<CanteenMenuDto> menus = (logic.CrudService.GetAll<CanteenMenuDto>() ?? Enumerable.Empty<CanteenMenuDto>())
                .Where(m => !m.DeletedAt.HasValue)
                .ToList();
            // Every row goes into one menu named "Menu - PHC". If it is missing, it is created
            // with a window from midnight today to 23:59:59 today, and a failed create aborts the
            // import with 0.
            CanteenMenuDto menu = menus.FirstOrDefault(m => string.Equals(m.Name, "Menu - PHC", StringComparison.OrdinalIgnoreCase));
            if (menu == null)
            {
                menu = new CanteenMenuDto
                {
                    Name = "Menu - PHC",
                    AllowSelectIndividualPlates = true,
                    StartTime = DateTime.Today,
                    EndTime = DateTime.Today.AddDays(1).AddSeconds(-1)
                };
                if (!logic.CrudService.Add(menu))
                {
                    return 0;
                }
            }

            List<CanteenPlateDto> plates = (logic.CrudService.GetAll<CanteenPlateDto>() ?? Enumerable.Empty<CanteenPlateDto>())
                .Where(p => !p.DeletedAt.HasValue)
                .ToList();
            // New plates get the first non-deleted plate type, or Guid.Empty when there is none.
            Guid plateTypeId = (logic.CrudService.GetAll<CanteenPlateTypeDto>() ?? Enumerable.Empty<CanteenPlateTypeDto>())
                .FirstOrDefault(t => !t.DeletedAt.HasValue)?.Id ?? Guid.Empty;
            // Only links belonging to this menu are loaded, so dedup and submenu numbering are per
            // menu.
            List<CanteenMenuPlateDto> links = (logic.CrudService.GetAll<CanteenMenuPlateDto>() ?? Enumerable.Empty<CanteenMenuPlateDto>())
                .Where(p => !p.DeletedAt.HasValue && p.IdCanteenMenu == menu.Id)
                .ToList();

            int count = 0;
            foreach (CanteenMenuRow row in rows)
            {
                // Rows without a name, or with the default date, are skipped.
                if (string.IsNullOrWhiteSpace(row.Name) || row.Date == DateTime.MinValue)
                {
                    continue;
                }

                // Plates are matched by name across all plates, so one plate can be reused on many
                // days.
                CanteenPlateDto plate = plates.FirstOrDefault(p => string.Equals(p.Name, row.Name, StringComparison.OrdinalIgnoreCase));
                if (plate == null)
                {
                    plate = new CanteenPlateDto { Name = row.Name, IdCanteenPlatesType = plateTypeId };
                    if (!logic.CrudService.Add(plate))
                    {
                        continue;
                    }
                    plates.Add(plate);
                }

                // A plate already linked on that day counts as imported without writing anything.
                if (links.Any(link => link.IdCanteenPlates == plate.Id && link.Date.Date == row.Date.Date))
                {
                    count++;
                    continue;
                }

                CanteenMenuPlateDto newLink = new CanteenMenuPlateDto
                {
                    IdCanteenMenu = menu.Id,
                    IdCanteenPlates = plate.Id,
                    Date = row.Date.Date,
                    SubmenuNumber = links.Count(existing => existing.Date.Date == row.Date.Date) + 1
                };
                if (logic.CrudService.Add(newLink))
                {
                    links.Add(newLink);
                    count++;
                }
            }

            return count;
        }

        /// <summary>
        /// Canteen employees use the same import as the API portal; this adds nothing of its own.
        /// </summary>
        public static int ImportCanteenEmployees(ILogicContext logic, IReadOnlyList<PhcApiPortal.EmployeePreview> rows)
        {
            return PhcApiPortal.ImportEmployees(logic, rows);
        }

        /// <summary>
        /// The trimmed RH number is preferred unless it is empty or "0". For example, " 0 " trims
        /// to "0" and falls back to Number, formatted with the invariant culture.
        /// </summary>
        private static string ResolveNumber(EmployeeDto employee)
        {
            string number = (employee.RhEmployeeNumber ?? string.Empty).Trim();
            if (!string.IsNullOrEmpty(number) && number != "0")
            {
                return number;
            }

            return employee.Number.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Returns the text before the first hyphen, or the whole text when there is no hyphen or
        /// the text starts with one. A default-format GUID yields its first eight hex characters.
        /// </summary>
        private static string FirstSegment(Guid id)
        {
            string text = id.ToString();
            int index = text.IndexOf('-');
            return index <= 0 ? text : text.Substring(0, index);
        }
    }
}
