using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace track.domain.Entities
{
    [Table("AlertsEmail")]
    public class AlertsEmailDto
    {
        [Key]
        public Guid IdAlertsEmail { get; set; }

        /// <summary>
        /// Links to an EmployeesAlerts row through the IdEmployeesAlerts key that EmployeeAlertDto
        /// declares.
        /// </summary>
        public Guid IdEmployeesAlerts { get; set; }

        public string EmailsToSend { get; set; }

        public string SubjecToSend { get; set; }

        public string BodyToSend { get; set; }

        public string AttachPath { get; set; }

        /// <summary>
        /// A null DateSend means no send time is recorded, so the column must accept NULL.
        /// </summary>
        public DateTime? DateSend { get; set; }

        public DateTime? CreatedAt { get; set; }

        public DateTime? UpdatedAt { get; set; }

        public DateTime? DeletedAt { get; set; }
    }
}
