using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace track.domain.Entities
{
    [Table("SportClassesEntries")]
    public class SportClassEntryDto
    {
        [Key]
        public Guid IdSportClassesEntries { get; set; }

        public Guid IdSportClasses { get; set; }

        public Guid IdVisitors { get; set; }

        /// <summary>
        /// DateClass is always set, while CreatedAt is nullable and may be absent.
        /// </summary>
        public DateTime DateClass { get; set; }

        public DateTime? CreatedAt { get; set; }
    }
}
