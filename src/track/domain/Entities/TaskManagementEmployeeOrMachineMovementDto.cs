using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace track.domain.Entities
{
    [Table("TaskManagementEmployeesOrMachinesMovements")]
    public class TaskManagementEmployeeOrMachineMovementDto
    {
        [Key]
        public Guid IdTaskManagementEmployeesOrMachinesMovements { get; set; }

        public Guid IdTaskManagement { get; set; }

        /// <summary>
        /// IdEmployees and IdMachines are both non-nullable; an unset one reads as Guid.Empty.
        /// </summary>
        public Guid IdEmployees { get; set; }

        public Guid IdMachines { get; set; }

        public Guid IdSectors { get; set; }

        public Guid IdEmployeesThatStarted { get; set; }

        public Guid IdEmployeesThatFinished { get; set; }

        public DateTime StartDate { get; set; }

        /// <summary>
        /// Nullable, so a movement can be stored before it has an end time.
        /// </summary>
        public DateTime? EndDate { get; set; }

        public bool Done { get; set; }

        public bool Approved { get; set; }

        /// <summary>
        /// The hour totals are DateTime values, not TimeSpan.
        /// </summary>
        public DateTime NormalHours { get; set; }

        public DateTime ExtraHours { get; set; }

        public DateTime BreakHours { get; set; }

        public DateTime DriveHours { get; set; }

        public string Observations { get; set; }
    }
}
