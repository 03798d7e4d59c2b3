using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace track.domain.Entities
{
    [Table("HoursPackageResume")]
    public class HourPackageResumeDto
    {
        [Key]
        public Guid IdHoursPackageResume { get; set; }

        public Guid IdEmployee { get; set; }

        public DateTime Date { get; set; }

        public int Day { get; set; }

        public int Month { get; set; }

        public int Year { get; set; }

        /// <summary>
        /// Total and TotalManual are floats holding binary approximations. Day, Month and Year
        /// repeat Date, and nothing here keeps them in step.
        /// </summary>
        public float Total { get; set; }

        public float TotalManual { get; set; }

        public bool Approved { get; set; }

        public bool Manual { get; set; }

        public bool JustificationByEmployee { get; set; }

        public string NotesByEmployee { get; set; }
    }
}
