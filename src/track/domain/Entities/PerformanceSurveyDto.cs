using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace track.domain.Entities
{
    [Table("PerformanceSurvey")]
    public class PerformanceSurveyDto
    {
        [Key]
        public Guid IdPerformanceSurvey { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public bool IsActive { get; set; }

        /// <summary>
        /// StartDate, EndDate and DueDate are all required, and nothing here enforces their order.
        /// </summary>
        public DateTime StartDate { get; set; }

        public DateTime EndDate { get; set; }

        public DateTime DueDate { get; set; }

        public int Status { get; set; }
    }
}
