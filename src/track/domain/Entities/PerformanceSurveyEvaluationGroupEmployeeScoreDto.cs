using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace track.domain.Entities
{
    [Table("PerformanceSurveyEvaluationGroupEmployeeScore")]
    public class PerformanceSurveyEvaluationGroupEmployeeScoreDto
    {
        [Key]
        public Guid IdPerformanceSurveyEvaluationGroupEmployeeScore { get; set; }

        public Guid IdPerformanceSurveyEvaluationGroup { get; set; }

        public Guid IdEmployeesSubject { get; set; }

        /// <summary>
        /// WeightedAverage is a stored decimal. This class does not recompute it, and CalculatedAt
        /// is set separately.
        /// </summary>
        public decimal WeightedAverage { get; set; }

        public DateTime CalculatedAt { get; set; }
    }
}
