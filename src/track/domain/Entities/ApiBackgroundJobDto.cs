using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace track.domain.Entities
{
    [Table("ApiBackgroundJob")]
    public class ApiBackgroundJobDto
    {
        [Key]
        public Guid IdApiBackgroundJob { get; set; }

        public int JobType { get; set; }

        public int Status { get; set; }

        /// <summary>
        /// EmployeeIds is a single string, and this type does not fix how the ids in it are joined.
        /// </summary>
        public string EmployeeIds { get; set; }

        public DateTime StartDate { get; set; }

        public DateTime EndDate { get; set; }

        public string Error { get; set; }

        /// <summary>
        /// StartedAt and FinishedAt stay null until they are set, unlike the required StartDate and
        /// EndDate.
        /// </summary>
        public DateTime? StartedAt { get; set; }

        public DateTime? FinishedAt { get; set; }

        public DateTime? CreatedAt { get; set; }

        public DateTime? UpdatedAt { get; set; }

        public DateTime? DeletedAt { get; set; }
    }
}
