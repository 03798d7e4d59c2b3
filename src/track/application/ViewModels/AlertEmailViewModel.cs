using System;

namespace track.application.ViewModels
{
    /// <summary>A sent alert e-mail with the employee and alert it was for.</summary>
    public class AlertEmailViewModel
    {
        public Guid IdAlertsEmail { get; set; }

        public Guid IdEmployeesAlerts { get; set; }

        public Guid IdEmployee { get; set; }

        public Guid IdAlerts { get; set; }

        public string EmailsToSend { get; set; }

        public string SubjecToSend { get; set; }

        public string BodyToSend { get; set; }

        public string AttachPath { get; set; }

        public DateTime? DateSend { get; set; }
    }
}
