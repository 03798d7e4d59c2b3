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

        IAbsenceRepository AbsenceRepository { get; }

        /// <summary>Reloads the session's lists, employee rows and trees from the database.</summary>
        void RefreshEmployeeSessionData();

        /// <summary>Runs a SQL batch and returns the rows it affected.</summary>
        int ExecuteCustom(string query);
    }
}
