using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace track.domain.Entities
{
    [Table("PerformanceSurveySubmissionEvaluationTypeScore")]
    public class PerformanceSurveySubmissionEvaluationTypeScoreDto
    {
        [Key]
        public Guid IdPerformanceSurveySubmissionEvaluationTypeScore { get; set; }

        public Guid IdPerformanceSurveySubmission { get; set; }

        public Guid IdPerformanceSurveyEvaluationType { get; set; }

        /// <summary>
        /// AverageScore is stored as a decimal, and nothing here stops two rows for the same
        /// submission and evaluation type.
        /// </summary>
        public decimal AverageScore { get; set; }
    }
}
