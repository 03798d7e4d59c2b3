using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace track.domain.Entities
{
    [Table("PerformanceSurveySubmissionScore")]
    public class PerformanceSurveySubmissionScoreDto
    {
        [Key]
        public Guid IdPerformanceSurveySubmissionScore { get; set; }

        public Guid IdPerformanceSurveySubmission { get; set; }

        public decimal WeightedAverage { get; set; }

        /// <summary>
        /// FinalCategory is free text stored beside WeightedAverage; this class does not derive one
        /// from the other.
        /// </summary>
        public string FinalCategory { get; set; }

        public DateTime CalculatedAt { get; set; }
    }
}
