using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace track.domain.Entities
{
    [Table("TaskManagementSectors")]
    public class TaskManagementSectorDto
    {
        [Key]
        public Guid IdTaskManagementSectors { get; set; }

        public Guid IdTaskManagement { get; set; }

        public Guid IdSectors { get; set; }

        /// <summary>
        /// Position within the task. This class does not prevent duplicate positions.
        /// </summary>
        public int OrderSectors { get; set; }

        public bool Done { get; set; }

        public bool IsAvailable { get; set; }
    }
}
