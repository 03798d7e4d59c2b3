using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace track.domain.Entities
{
    [Table("PerformanceSurveyAssignment")]
    public class PerformanceSurveyAssignmentDto
    {
        [Key]
        public Guid IdPerformanceSurveyAssignment { get; set; }

        public Guid IdPerformanceSurvey { get; set; }

        public Guid IdEmployeesEvaluator { get; set; }

        public Guid IdEmployeesSubject { get; set; }

        public int AssignmentKind { get; set; }

        public int Status { get; set; }

        public DateTime PeriodStart { get; set; }

        public DateTime PeriodEnd { get; set; }

        /// <summary>
        /// IdPerformanceSurveySubmission is a non-nullable Guid, so every assignment row holds one;
        /// nothing here links it to Status.
        /// </summary>
        public Guid IdPerformanceSurveySubmission { get; set; }
    }
}
