using System;

namespace track.application.Dtos.Helpers
{
    /// <summary>A stored movement as the access decisions read it.</summary>
    public class AccessGrantMovementRowDto
    {
        public Guid Id { get; set; }

        public Guid MovementType { get; set; }

        public Guid DirectionId { get; set; }

        public DateTime Date { get; set; }

        public bool IsTimeMovement { get; set; }

        public bool IsAccessMovement { get; set; }

        /// <summary>
        /// Held as a string, unlike the Guid ids above, so it is compared as text.
        /// </summary>
        public string ScheduleId { get; set; }
    }
}
