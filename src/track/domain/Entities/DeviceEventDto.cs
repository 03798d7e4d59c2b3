using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace track.domain.Entities
{
    [Table("DeviceEvents")]
    public class DeviceEventDto
    {
        [Key]
        public Guid Id { get; set; }

        public Guid IdDevices { get; set; }

        /// <summary>
        /// EventTime is required, while CreatedAt is nullable.
        /// </summary>
        public DateTime EventTime { get; set; }

        /// <summary>
        /// Pin and the fields after it are plain text, so this type keeps raw device values without
        /// checking them.
        /// </summary>
        public string Pin { get; set; }

        public string CardNo { get; set; }

        public string EventAddr { get; set; }

        public string DoorId { get; set; }

        public string EventCode { get; set; }

        public string InOutStatus { get; set; }

        public string VerifyType { get; set; }

        public string DeviceRecordIndex { get; set; }

        public string Source { get; set; }

        public DateTime? CreatedAt { get; set; }
    }
}
