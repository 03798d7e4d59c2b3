using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace track.domain.Entities
{
    [Table("RecruitmentPlatformCredential")]
    public class RecruitmentPlatformCredentialDto
    {
        [Key]
        public Guid IdRecruitmentPlatformCredential { get; set; }

        /// <summary>
        /// ClientId is a string, not a Guid like the key.
        /// </summary>
        public string ClientId { get; set; }

        public string PlatformCode { get; set; }

        public string LoginName { get; set; }

        /// <summary>
        /// Held as text; this class does not change the value.
        /// </summary>
        public string SecretProtected { get; set; }

        public string MetadataJson { get; set; }

        public bool IsActive { get; set; }
    }
}
