using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace track.domain.Entities
{
    [Table("PerformanceSurveyEvaluationTypeSurvey")]
    public class PerformanceSurveyEvaluationTypeSurveyDto
    {
        [Key]
        public Guid IdPerformanceSurveyEvaluationTypeSurvey { get; set; }

        public Guid IdPerformanceSurvey { get; set; }

        public Guid IdPerformanceSurveyEvaluationType { get; set; }

        /// <summary>
        /// Percentage is an integer, so splitting 100 into thirds needs 33, 33 and 34.
        /// </summary>
        public int Percentage { get; set; }
    }
}
