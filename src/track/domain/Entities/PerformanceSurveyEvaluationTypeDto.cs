using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace track.domain.Entities
{
    /// <summary>
    /// Holds only a key and a Name; no uniqueness is enforced on Name here.
    /// </summary>
    [Table("PerformanceSurveyEvaluationType")]
    public class PerformanceSurveyEvaluationTypeDto
    {
        [Key]
        public Guid IdPerformanceSurveyEvaluationType { get; set; }

        public string Name { get; set; }
    }
}
