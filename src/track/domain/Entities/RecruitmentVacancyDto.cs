using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using track.domain.Enums;

namespace track.domain.Entities
{
    [Table("RecruitmentVacancy")]
    public class RecruitmentVacancyDto
    {
        [Key]
        public Guid IdRecruitmentVacancy { get; set; }

        public string JobTitle { get; set; }

        public Guid IdDepartment { get; set; }

        /// <summary>
        /// Enum-typed. If stored by number, renumbering RecruitmentVacancyStatus members changes
        /// what existing rows mean.
        /// </summary>
        public RecruitmentVacancyStatus Status { get; set; }

        public string Language { get; set; }

        /// <summary>
        /// Free text, not a numeric range.
        /// </summary>
        public string SalaryRange { get; set; }

        public string Tone { get; set; }

        public string CompanyContext { get; set; }

        public string CompanyDescription { get; set; }
    }
}
