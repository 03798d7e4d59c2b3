using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace track.domain.Entities
{
    [Table("PerformanceSurveyQuestionSurvey")]
    public class PerformanceSurveyQuestionSurveyDto
    {
        [Key]
        public Guid IdPerformanceSurveyQuestionSurvey { get; set; }

        public Guid IdPerformanceSurvey { get; set; }

        public Guid IdPerformanceSurveyQuestion { get; set; }

        /// <summary>
        /// DisplayOrder is a plain int; nothing here prevents two questions of one survey from
        /// sharing a value.
        /// </summary>
        public int DisplayOrder { get; set; }

        public bool IsRequired { get; set; }
    }
}
