using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace track.domain.Entities
{
    [Table("VacationsResume")]
    public class VacationResumeDto
    {
        [Key]
        public Guid IdVacationsResume { get; set; }

        public Guid IdEmployee { get; set; }

        public int Year { get; set; }

        /// <summary>
        /// Plain ints; this class does not keep Used at or below Total.
        /// </summary>
        public int Total { get; set; }

        public int Used { get; set; }

        public int Older { get; set; }

        public bool OlderFixed { get; set; }

        public bool OlderApproved { get; set; }

        public string Notes { get; set; }

        public DateTime? DeletedAt { get; set; }
    }
}
