using System;

namespace track.application.Dtos.Helpers
{
    /// <summary>A schedule window an access decision is judged against: its id, name and hours.</summary>
    public class AccessGrantScheduleRowDto
    {
        public Guid IdAccessSchedules { get; set; }

        public string Name { get; set; }

        public DateTime Start { get; set; }

        public DateTime Stop { get; set; }
    }
}
