using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace track.domain.Entities
{
    [Table("WorkResume")]
    public class WorkResumeDto
    {
        [Key]
        public Guid IdWorkResume { get; set; }

        public Guid IdEmployee { get; set; }

        public DateTime Date { get; set; }

        public int Day { get; set; }

        public int Month { get; set; }

        public int Year { get; set; }

        public Guid IdWorkInformation { get; set; }

        public Guid IdSchedule { get; set; }

        public DateTime StartOfDay { get; set; }

        public DateTime EndOfDay { get; set; }

        public DateTime MinWorkHours { get; set; }

        public DateTime EfectiveWorkHours { get; set; }

        public DateTime FullEfectiveWorkHours { get; set; }

        public bool EfectiveWorkHoursManual { get; set; }

        public DateTime EfectiveWorkHoursManualValue { get; set; }

        public DateTime NightWork { get; set; }

        [NotMapped]
        public TimeSpan FullEfectiveWorkHoursTimeSpan => FullEfectiveWorkHours.Year < 2000 ? TimeSpan.Zero : FullEfectiveWorkHours - new DateTime(2000, 1, 1);

        [NotMapped]
        public TimeSpan NightWorkTimeSpan => NightWork.Year < 2000 ? TimeSpan.Zero : NightWork - new DateTime(2000, 1, 1);

        public DateTime ExtraHours { get; set; }

        public DateTime ExtraHoursManualValue { get; set; }

        public string ExtraHoursToDisplay { get; set; }

        public bool ExtraHoursAproved { get; set; }

        public bool Late { get; set; }

        public DateTime LateTime { get; set; }

        public bool Fault { get; set; }

        public bool DriveHour { get; set; }

        public int Meal { get; set; }

        public float HoursExpectedWork { get; set; }

        public float HoursEfectiveWork { get; set; }

        public float HoursEfectiveWorkManualValue { get; set; }

        public float HoursLateTime { get; set; }

        public float HoursExtra { get; set; }

        public DateTime M1 { get; set; }

        public DateTime M2 { get; set; }

        public DateTime M3 { get; set; }

        public DateTime M4 { get; set; }

        public DateTime M5 { get; set; }

        public DateTime M6 { get; set; }

        public DateTime M7 { get; set; }

        public DateTime M8 { get; set; }

        public DateTime M9 { get; set; }

        public DateTime M10 { get; set; }

        public bool IsOnAbsences { get; set; }

        public bool IsOnVacancies { get; set; }

        public bool Isento { get; set; }

        public int HasExceptions { get; set; }

        public string AbsenceDescription { get; set; }

        public string AbsenceDescriptionDetails { get; set; }

        public string AbsenceDescriptionCode { get; set; }

        public string AbsenceDescriptionOnlyName { get; set; }

        public string TextColor { get; set; }

        public string BackColor { get; set; }

        public bool Closed { get; set; }

        public bool ClosedToEmployees { get; set; }

        public bool ValidatedForExport { get; set; }

        public bool SystemAbsencesDeleted { get; set; }

        public string Comments { get; set; }

        public string Observations { get; set; }

        public DateTime? DeletedAt { get; set; }
    }
}
