using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace track.domain.Entities
{
    /// <summary>
    /// Candidate row that points to one vacancy and one pipeline stage by Guid. It has no
    /// navigation properties.
    /// </summary>
    [Table("RecruitmentCandidate")]
    public class RecruitmentCandidateDto
    {
        [Key]
        public Guid IdRecruitmentCandidate { get; set; }

        public Guid IdRecruitmentVacancy { get; set; }

        public Guid IdRecruitmentPipelineStage { get; set; }

        public string CandidateName { get; set; }

        public string Email { get; set; }

        public string Phone { get; set; }

        public string Source { get; set; }

        public string Notes { get; set; }
    }
}
