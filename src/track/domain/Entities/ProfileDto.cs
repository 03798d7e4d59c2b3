using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace track.domain.Entities
{
    [Table("Profile")]
    public class ProfileDto
    {
        [Key]
        public Guid IdProfile { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// Enabled and DeletedAt are separate fields, and nothing here ties one to the other.
        /// </summary>
        public bool Enabled { get; set; }

        public string Description { get; set; }

        public string Code { get; set; }

        public bool AvailableToAllDepartments { get; set; }

        public DateTime? DeletedAt { get; set; }
    }
}
