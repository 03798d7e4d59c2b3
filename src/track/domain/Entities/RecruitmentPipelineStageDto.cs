using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace track.domain.Entities
{
    [Table("RecruitmentPipelineStage")]
    public class RecruitmentPipelineStageDto
    {
        [Key]
        public Guid IdRecruitmentPipelineStage { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// This class does not stop two stages from sharing a SortOrder or from both being
        /// IsDefault.
        /// </summary>
        public int SortOrder { get; set; }

        public bool IsDefault { get; set; }
    }
}
