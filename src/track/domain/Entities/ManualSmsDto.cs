using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace track.domain.Entities
{
    [Table("ManualSMS")]
    public class ManualSmsDto
    {
        [Key]
        public Guid IdManualSMS { get; set; }

        public Guid IdEmployeesWhoSent { get; set; }

        public Guid IdEmployeesWhoReceived { get; set; }

        public string Number { get; set; }

        public string Message { get; set; }

        /// <summary>
        /// DateSend and DateConfirmation are nullable, so a row may hold neither, either or both.
        /// </summary>
        public DateTime? DateSend { get; set; }

        public DateTime? DateConfirmation { get; set; }

        public DateTime? DeletedAt { get; set; }
    }
}
