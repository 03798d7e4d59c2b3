using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace track.domain.Entities
{
    [Table("GroupsAccessSchedules")]
    public class GroupAccessScheduleDto
    {
        [Key]
        public Guid IdGroupsAccessSchedules { get; set; }

        public Guid IdGroups { get; set; }

        public Guid IdAccessSchedules { get; set; }

        public Guid IdTimeZones { get; set; }

        /// <summary>
        /// Date sits beside separate Day, Month and Year columns. Nothing here keeps them in step,
        /// so a writer must set all four.
        /// </summary>
        public DateTime Date { get; set; }

        public int Day { get; set; }

        public int Month { get; set; }

        public int Year { get; set; }

        public bool Enable { get; set; }

        public DateTime? DeletedAt { get; set; }
    }
}
