using track.domain.Entities;

namespace track.application.Dtos.Aggregates
{
    /// <summary>
    /// Wraps a single movement and carries no other related data.
    /// </summary>
    public class MovementAggregateDto
    {
        public MovementDto Movement { get; set; }
    }
}
