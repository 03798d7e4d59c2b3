using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace track.domain.Entities
{
    [Table("OnboardingWelcomePage")]
    public class OnboardingWelcomePageDto
    {
        [Key]
        public Guid IdOnboardingWelcomePage { get; set; }

        public string Name { get; set; }

        public string HtmlContent { get; set; }

        /// <summary>
        /// Several rows may have IsActive set; nothing in this class limits that to one.
        /// </summary>
        public bool IsActive { get; set; }

        public DateTime? DeletedAt { get; set; }
    }
}
