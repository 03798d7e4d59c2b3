using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace track.domain.Entities
{
    [Table("PerformanceSurveyQuestion")]
    public class PerformanceSurveyQuestionDto
    {
        [Key]
        public Guid IdPerformanceSurveyQuestion { get; set; }

        public string Code { get; set; }

        public string QuestionText { get; set; }

        public string Description { get; set; }

        /// <summary>
        /// QuestionType is a bare int, and this class does not restrict which values are valid.
        /// </summary>
        public int QuestionType { get; set; }

        public bool IsActive { get; set; }
    }
}
