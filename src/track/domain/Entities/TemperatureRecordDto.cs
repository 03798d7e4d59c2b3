using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace track.domain.Entities
{
    [Table("TemperatureRecord")]
    public class TemperatureRecordDto
    {
        [Key]
        public Guid IdTemperatureRecord { get; set; }

        public Guid IdEmployees { get; set; }

        public Guid IdDevices { get; set; }

        public DateTime Date { get; set; }

        public int Number { get; set; }

        /// <summary>
        /// Mask is an int, not a bool.
        /// </summary>
        public int Mask { get; set; }

        /// <summary>
        /// Double, so decimal readings may not round-trip exactly.
        /// </summary>
        public double Temperature { get; set; }
    }
}
