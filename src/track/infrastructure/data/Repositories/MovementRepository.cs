using System.Collections.Generic;
using System.Linq;
using track.application.Dtos.Aggregates;
using track.application.Interfaces;
using track.application.Models;
using track.domain.Entities;

namespace track.infrastructure.data.Repositories
{
    public class MovementRepository : IMovementRepository
    {
        private readonly GenericRepository _repository;

        public MovementRepository(GenericRepository repository)
        {
            _repository = repository;
        }

        /// <summary>The filter's movements, not deleted, in time order.</summary>
        public List<MovementAggregateDto> GetAggregateList(MovementAggregateFilter filter)
        {
            // Without employees no query runs, and the result is empty.
            if (filter.EmployeeIds == null || filter.EmployeeIds.Count == 0)
                return new List<MovementAggregateDto>();
            // OnlyTimeMovements only narrows the rows. The anonymous members' names must match
            // @EmployeeIds, @StartDate and @EndDate.
            string query = "SELECT * FROM Moviments WHERE deletedAt IS NULL AND idEmployee IN @EmployeeIds AND date BETWEEN @StartDate AND @EndDate"
                + (filter.OnlyTimeMovements ? " AND isTimeMoviment = 1" : "") + " ORDER BY date";
            // Each aggregate holds only its movement. Its other parts are left unset.
            return _repository.QueryCustom<MovementDto>(query, new { filter.EmployeeIds, filter.StartDate, filter.EndDate })
                .Select(movement => new MovementAggregateDto { Movement = movement }).ToList();
        }
    }
}
