using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace track.domain.Entities
{
    /// <summary>
    /// Durations and clocking slots start at Empty rather than DateTime.MinValue, so a new instance
    /// can be saved as it is.
    /// </summary>
    [Table("WorkResume")]
    public class WorkResumeDto
    {
        /// <summary>A zero duration or an empty clocking slot (SQL datetime cannot hold DateTime.MinValue).</summary>
        private static readonly DateTime Empty = new DateTime(2000, 1, 1);

        [Key]
        public Guid IdWorkResume { get; set; }

        public Guid IdEmployee { get; set; }

        public DateTime Date { get; set; }

        /// <summary>
        /// Day, Month and Year are stored next to Date; setting one does not update the others.
        /// </summary>
        public int Day { get; set; }

        public int Month { get; set; }

        public int Year { get; set; }

        public Guid IdWorkInformation { get; set; }

        public Guid IdSchedule { get; set; }

        public DateTime StartOfDay { get; set; }

        public DateTime EndOfDay { get; set; }

        /// <summary>
        /// Durations are offsets from Empty: Empty plus 7 h 30 min means a duration of 7 h 30 min.
        /// </summary>
        public DateTime MinWorkHours { get; set; } = Empty;

        public DateTime EfectiveWorkHours { get; set; } = Empty;

        public DateTime FullEfectiveWorkHours { get; set; } = Empty;

        public bool EfectiveWorkHoursManual { get; set; }

        public DateTime EfectiveWorkHoursManualValue { get; set; } = Empty;

        public DateTime NightWork { get; set; } = Empty;

        /// <summary>
        /// Not stored. Any year before 2000, such as default(DateTime), yields zero. Otherwise the
        /// result is the offset from Empty, so Empty plus one day and 1 h gives 25 h.
        /// </summary>
        [NotMapped]
        public TimeSpan FullEfectiveWorkHoursTimeSpan => FullEfectiveWorkHours.Year < 2000 ? TimeSpan.Zero : FullEfectiveWorkHours - Empty;

        /// <summary>
        /// Same rule as above, applied to NightWork.
        /// </summary>
        [NotMapped]
        public TimeSpan NightWorkTimeSpan => NightWork.Year < 2000 ? TimeSpan.Zero : NightWork - Empty;

        public DateTime ExtraHours { get; set; } = Empty;

        public DateTime ExtraHoursManualValue { get; set; } = Empty;

        public string ExtraHoursToDisplay { get; set; }

        public bool ExtraHoursAproved { get; set; }

        public bool Late { get; set; }

        public DateTime LateTime { get; set; } = Empty;

        public bool Fault { get; set; }

        public bool DriveHour { get; set; }

        public int Meal { get; set; }

        /// <summary>
        /// These float hour fields sit beside the DateTime ones; neither set is computed from the
        /// other here.
        /// </summary>
        public float HoursExpectedWork { get; set; }

        public float HoursEfectiveWork { get; set; }

        public float HoursEfectiveWorkManualValue { get; set; }

        public float HoursLateTime { get; set; }

        public float HoursExtra { get; set; }

        /// <summary>
        /// Ten clocking slots; an unused slot stays at Empty.
        /// </summary>
        public DateTime M1 { get; set; } = Empty;

        public DateTime M2 { get; set; } = Empty;

        public DateTime M3 { get; set; } = Empty;

        public DateTime M4 { get; set; } = Empty;

        public DateTime M5 { get; set; } = Empty;

        public DateTime M6 { get; set; } = Empty;

        public DateTime M7 { get; set; } = Empty;

        public DateTime M8 { get; set; } = Empty;

        public DateTime M9 { get; set; } = Empty;

        public DateTime M10 { get; set; } = Empty;

        public bool IsOnAbsences { get; set; }

        public bool IsOnVacancies { get; set; }

        public bool Isento { get; set; }

        /// <summary>
        /// HasExceptions is an int, not a bool.
        /// </summary>
        public int HasExceptions { get; set; }

        public string AbsenceDescription { get; set; }

        public string AbsenceDescriptionDetails { get; set; }

        public string AbsenceDescriptionCode { get; set; }

        public string AbsenceDescriptionOnlyName { get; set; }

        public string TextColor { get; set; }

        public string BackColor { get; set; }

        /// <summary>
        /// Closed and ClosedToEmployees are separate flags; setting one does not set the other.
        /// </summary>
        public bool Closed { get; set; }

        public bool ClosedToEmployees { get; set; }

        public bool ValidatedForExport { get; set; }

        public bool SystemAbsencesDeleted { get; set; }

        public string Comments { get; set; }

        public string Observations { get; set; }

        public DateTime? DeletedAt { get; set; }
    }
}
