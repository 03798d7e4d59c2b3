using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace track.domain.Entities
{
    [Table("PerformanceSurveyEvaluationGroupSurvey")]
    public class PerformanceSurveyEvaluationGroupSurveyDto
    {
        [Key]
        public Guid IdPerformanceSurveyEvaluationGroupSurvey { get; set; }

        public Guid IdPerformanceSurveyEvaluationGroup { get; set; }

        public Guid IdPerformanceSurvey { get; set; }

        /// <summary>
        /// Percentage is a whole number, and nothing here requires a group's rows to total 100.
        /// </summary>
        public int Percentage { get; set; }
    }
}
