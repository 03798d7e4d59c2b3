using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace track.domain.Entities
{
    [Table("Alerts")]
    public class AlertDto
    {
        [Key]
        public Guid IdAlerts { get; set; }

        /// <summary>
        /// This is a Guid link to an alert type, and an unset value is Guid.Empty.
        /// </summary>
        public Guid IdAlertType { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// As in AlarmDto, Time is text that sits beside a DateTime Date.
        /// </summary>
        public string Time { get; set; }

        public DateTime Date { get; set; }

        public int Active { get; set; }

        public DateTime? DeletedAt { get; set; }
    }
}
