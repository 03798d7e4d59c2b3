using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace track.domain.Entities
{
    [Table("ManualSMSResponses")]
    public class ManualSmsResponseDto
    {
        [Key]
        public Guid IdManualSMSResponses { get; set; }

        public Guid IdManualSMS { get; set; }

        public string Number { get; set; }

        public string Message { get; set; }

        /// <summary>
        /// Unlike the dates on ManualSMS, this is non-nullable, so every response row has a
        /// received time.
        /// </summary>
        public DateTime DateReceived { get; set; }
    }
}
