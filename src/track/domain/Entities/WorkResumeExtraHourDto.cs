using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace track.domain.Entities
{
    /// <summary>One extra-hour record of a work-resume day, approved on its own.</summary>
    [Table("WorkResumeExtraHours")]
    public class WorkResumeExtraHourDto
    {
        [Key]
        public Guid IdWorkResumeExtraHours { get; set; }

        public Guid IdWorkResume { get; set; }

        public DateTime ExtraHours { get; set; }

        public bool ExtraHoursApproved { get; set; }
    }
}
