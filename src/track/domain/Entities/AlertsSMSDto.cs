using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace track.domain.Entities
{
    [Table("AlertsSMS")]
    public class AlertsSMSDto
    {
        [Key]
        public Guid IdAlertsSMS { get; set; }

        /// <summary>
        /// This is the same EmployeesAlerts link that AlertsEmailDto uses.
        /// </summary>
        public Guid IdEmployeesAlerts { get; set; }

        /// <summary>
        /// The number is held as a string, so leading zeros and a plus sign are kept.
        /// </summary>
        public string NumberToSend { get; set; }

        public string MessageToSend { get; set; }

        public DateTime? DateSend { get; set; }

        public DateTime? CreatedAt { get; set; }

        public DateTime? DeletedAt { get; set; }
    }
}
