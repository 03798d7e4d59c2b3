using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace track.domain.Entities
{
    [Table("PerformanceSurveySubmission")]
    public class PerformanceSurveySubmissionDto
    {
        [Key]
        public Guid IdPerformanceSurveySubmission { get; set; }

        public Guid IdPerformanceSurvey { get; set; }

        public Guid IdEmployeesEvaluator { get; set; }

        public Guid IdEmployeesSubject { get; set; }

        /// <summary>
        /// SubmittedAt is non-nullable, so every submission row carries a timestamp regardless of
        /// Status.
        /// </summary>
        public DateTime SubmittedAt { get; set; }

        public int Status { get; set; }
    }
}
