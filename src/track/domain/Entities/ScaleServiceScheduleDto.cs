using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace track.domain.Entities
{
    /// <summary>
    /// Links a ScalesServices row to a schedule. The five bool columns are independent flags.
    /// </summary>
    [Table("ScalesServicesSchedules")]
    public class ScaleServiceScheduleDto
    {
        [Key]
        public Guid IdScalesServicesSchedules { get; set; }

        public Guid Id_ScalesServices { get; set; }

        public Guid IdSchedules { get; set; }

        public bool Seg { get; set; }

        public bool Ter { get; set; }

        public bool Qua { get; set; }

        public bool Qui { get; set; }

        public bool Sex { get; set; }

        /// <summary>
        /// Plain int with no range check here.
        /// </summary>
        public int NumberOfEmpl { get; set; }
    }
}
