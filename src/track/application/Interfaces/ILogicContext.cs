using System;
using track.application.Dtos.Helpers;
using track.application.Logic;
using track.infrastructure.logging;

namespace track.application.Interfaces
{
    /// <summary>
    /// The portal's logic context: data access, the session's cached lists, the parameters and the
    /// log, as the services and reports take them.
    /// </summary>
    public interface ILogicContext
    {
        ICrudService CrudService { get; }

        AuxiliarTablesDto AuxiliarTables { get; }

        EmployeeDetailsDto EmployeeDetails { get; }

        Parameters Parameters { get; }

        Core Core { get; }

        IStaticLog Log { get; }

        IWorkResumeRepository WorkResumeRepository { get; }

        IHourPackageRepository HourPackageRepository { get; }

        IMovementRepository MovementRepository { get; }

        IAbsenceRepository AbsenceRepository { get; }

        IAlertRepository AlertRepository { get; }

        IParkKioskRepository ParkKioskRepository { get; }

        IParkRepository ParkRepository { get; }

        IAccessRepository AccessRepository { get; }

        /// <summary>Reloads the session's lists, employee rows and trees from the database.</summary>
        void RefreshEmployeeSessionData();

        /// <summary>Runs a SQL batch and returns the rows it affected.</summary>
        int ExecuteCustom(string query);

        /// <summary>Builds the session's details (lists, employee rows, trees) for the user.</summary>
        void LoadEmployeeDetails(string userName, string clientId, Guid idUsers, bool isAdmin);

        /// <summary>Reloads the session's lists and details from the database.</summary>
        void LoadDetails(bool force, string clientId);
    }
}
