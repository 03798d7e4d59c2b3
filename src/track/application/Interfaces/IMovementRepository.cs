using System.Collections.Generic;
using track.application.Dtos.Aggregates;
using track.application.Models;

namespace track.application.Interfaces
{
    public interface IMovementRepository
    {
        List<MovementAggregateDto> GetAggregateList(MovementAggregateFilter filter);
    }
}
