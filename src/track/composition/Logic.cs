using System;
using System.Collections.Generic;
using System.Linq;
using track.application.Dtos.Aggregates;
using track.application.Dtos.Helpers;
using track.application.Helpers;
using track.application.Interfaces;
using track.application.Logic;
using track.application.Services.Access;
using track.domain;
using track.domain.Entities;
using track.infrastructure.data.Repositories;
using track.infrastructure.logging;

namespace track.composition
{
    /// <summary>
    /// The logic context composed on the portal's database: the generic repository, the CRUD service
    /// behind the session cache, the repositories, the parameters, the session lists and the log.
    /// </summary>
    public sealed class Logic : ILogicContext
    {
        private readonly GenericRepository _repository;
        private readonly ICrudService _crud;

        /// <summary>
        /// The order matters. The synchronizer and Core get this context before any list exists.
        /// AccessGrantStore needs CrudService and AccessRepository. The session lists load last,
        /// after Parameters.
        /// </summary>
        public Logic(string connectionString)
        {
            _repository = new GenericRepository(connectionString);
            // _crud is the bare service that Active loads through, so loading never triggers a
            // cache sync.
            _crud = new CrudService(_repository);
            // Only writes made through CrudService reach the session cache.
            CrudService = new SessionCacheCrudService(_crud, new SessionCacheSynchronizer(this));
            Core = new Core(this);
            WorkResumeRepository = new WorkResumeRepository(_repository);
            HourPackageRepository = new HourPackageRepository(_repository);
            MovementRepository = new MovementRepository(_repository);
            AbsenceRepository = new AbsenceRepository(_repository);
            AlertRepository = new AlertRepository(_repository);
            ParkKioskRepository = new ParkKioskRepository(_repository);
            ParkRepository = new ParkRepository(_repository);
            AccessRepository = new AccessRepository(_repository);
            AccessGrantStore = new AccessGrantStore(CrudService, AccessRepository);
            AccessGrantService = new AccessGrantService(AccessGrantStore);
            Parameters = new Parameters(this);
            Parameters.Load();
            // This must come before LoadEmployeeDetails, which reads AuxiliarTables without a null
            // check.
            LoadAuxiliarTables();
            LoadEmployeeDetails();
        }

        public ICrudService CrudService { get; }

        public AuxiliarTablesDto AuxiliarTables { get; private set; }

        public EmployeeDetailsDto EmployeeDetails { get; private set; }

        public Parameters Parameters { get; }

        public Core Core { get; }

        public IStaticLog Log => AppLog.Log;

        public IWorkResumeRepository WorkResumeRepository { get; }

        public IHourPackageRepository HourPackageRepository { get; }

        public IMovementRepository MovementRepository { get; }

        public IAbsenceRepository AbsenceRepository { get; }

        public IAlertRepository AlertRepository { get; }

        public IParkKioskRepository ParkKioskRepository { get; }

        public IParkRepository ParkRepository { get; }

        public IAccessRepository AccessRepository { get; }

        public IAccessGrantStore AccessGrantStore { get; }

        public IAccessGrantService AccessGrantService { get; }

        /// <summary>
        /// Both objects are replaced, so any list taken from the old AuxiliarTables or
        /// EmployeeDetails no longer follows writes.
        /// </summary>
        public void RefreshEmployeeSessionData()
        {
            LoadAuxiliarTables();
            LoadEmployeeDetails();
        }

        /// <summary>
        /// Runs the text as given. It bypasses the session cache, so the cached lists do not show
        /// its changes.
        /// </summary>
        public int ExecuteCustom(string query)
        {
            return _repository.ExecuteCustom(query);
        }

        /// <summary>The composed context serves every user alike: the arguments change nothing.</summary>
        public void LoadEmployeeDetails(string userName, string clientId, Guid idUsers, bool isAdmin)
        {
            LoadEmployeeDetails();
        }

        /// <summary>Always reloads; the arguments change nothing.</summary>
        public void LoadDetails(bool force, string clientId)
        {
            RefreshEmployeeSessionData();
        }

        /// <summary>The rows of T that are not soft-deleted.</summary>
        private List<T> Active<T>() where T : class
        {
            var deletedAt = typeof(T).GetProperty("DeletedAt");
            return _crud.GetAll<T>().Where(item => deletedAt == null || deletedAt.GetValue(item) == null).ToList();
        }

        private void LoadAuxiliarTables()
        {
            AuxiliarTables = new AuxiliarTablesDto
            {
                Departments = Active<DepartmentDto>(),
                Cities = Active<CityDto>(),
                CostCenters = Active<CostCenterDto>(),
                Employees = Active<EmployeeDto>(),
                Sectors = Active<SectorDto>(),
                Schedules = Active<ScheduleDto>(),
                Profiles = Active<ProfileDto>(),
                Devices = Active<DeviceDto>(),
                Reasons = Active<ReasonDto>(),
                ScaleServices = Active<ScaleServiceDto>(),
                TaskManagements = Active<TaskManagementDto>(),
                TypeExtraHours = Active<TypeExtraHourDto>()
            };
        }

        private void LoadEmployeeDetails()
        {
            // Each list is copied with ToList, so the EmployeeDetails lists are separate objects
            // from the AuxiliarTables ones. The synchronizer updates both.
            var tables = AuxiliarTables;
            EmployeeDetails = new EmployeeDetailsDto
            {
                DepartmentList = tables.Departments.ToList(),
                DeviceList = tables.Devices.ToList(),
                ReasonList = tables.Reasons.ToList(),
                SectorList = tables.Sectors.ToList(),
                ScaleServiceList = tables.ScaleServices.ToList(),
                TaskManagementList = tables.TaskManagements.ToList(),
                CostCenterList = tables.CostCenters.ToList(),
                EmployeeList = tables.Employees.Select(employee => new EmployeeAggregateDto
                {
                    Employee = employee,
                    Department = tables.Departments.FirstOrDefault(department => department.IdDepartment == employee.IdDepartment),
                    City = tables.Cities.FirstOrDefault(city => city.IdCity == employee.City)
                }).ToList()
            };
            // The program works as the service user; its department is its employee's, else the root.
            EmployeeDetails.User = _crud.Get<UserDto>(AppIdentifiers.idUsers);
            // Also falls back to the root when the user is missing or its employee is not among
            // the active rows.
            Guid idDepartment = tables.Employees.FirstOrDefault(employee => employee.IdEmployees == EmployeeDetails.User?.IdEmployees)?.IdDepartment ?? AppIdentifiers.idDepartment;
            // Null when that department is not among the active rows.
            EmployeeDetails.Department = tables.Departments.FirstOrDefault(department => department.IdDepartment == idDepartment);
            RefreshVisibleScheduleAndProfileLists();
            // Built after the lists above are set, since TreeBuilder receives this context.
            var trees = TreeBuilder.GetDepartmentsEmployeesTree(this);
            EmployeeDetails.TreeDepartmentsList = trees.Item1;
            EmployeeDetails.TreeDepartmentsEmployeesList = trees.Item2;
        }

        /// <summary>The enabled schedules and profiles of the session lists are offered for choice.</summary>
        public void RefreshVisibleScheduleAndProfileLists()
        {
            // Reads the cached AuxiliarTables, so it reflects synced writes without a database
            // query.
            EmployeeDetails.ScheduleList = AuxiliarTables.Schedules.Where(schedule => schedule.Enabled && schedule.DeletedAt == null).ToList();
            EmployeeDetails.ProfileList = AuxiliarTables.Profiles.Where(profile => profile.Enabled && profile.DeletedAt == null).ToList();
        }

        /// <summary>
        /// Reloads from the database the cost centres and/or the tasks (those of one cost centre
        /// when idCostCenter is given) that the session shows.
        /// </summary>
        public void RefreshCostCenterTasksData(bool reloadCostCenters, bool reloadTasks, Guid? idCostCenter)
        {
            if (reloadCostCenters)
                EmployeeDetails.CostCenterList = Active<CostCenterDto>();
            if (reloadTasks)
                EmployeeDetails.TaskManagementList = Active<TaskManagementDto>()
                    .Where(task => idCostCenter == null || task.IdCostCenter == idCostCenter).ToList();
        }
    }
}
