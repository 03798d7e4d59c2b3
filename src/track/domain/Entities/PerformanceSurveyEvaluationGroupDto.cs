using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace track.domain.Entities
{
    [Table("PerformanceSurveyEvaluationGroup")]
    public class PerformanceSurveyEvaluationGroupDto
    {
        /// <summary>
        /// Explicit key, because this Id-first name is not one the Id convention detects.
        /// </summary>
        [Key]
        public Guid IdPerformanceSurveyEvaluationGroup { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public bool IsActive { get; set; }
    }
}
