using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace track.domain.Entities
{
    [Table("Alarm")]
    public class AlarmDto
    {
        [Key]
        public Guid IdAlarm { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// Time is text kept apart from Date, and this type does not fix its format.
        /// </summary>
        public string Time { get; set; }

        public DateTime Date { get; set; }

        public int Active { get; set; }
    }
}
