using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace track.domain.Entities
{
    [Table("SchedulesChangesRequests")]
    public class ScheduleChangeRequestDto
    {
        [Key]
        public Guid Id { get; set; }

        public Guid IdEmployeesRequest { get; set; }

        /// <summary>
        /// Both target ids are non-nullable; an unset one reads as Guid.Empty.
        /// </summary>
        public Guid IdEmployeesTarget1 { get; set; }

        public Guid IdEmployeesTarget2 { get; set; }

        public Guid IdSchedulesEmployee1 { get; set; }

        public Guid IdSchedulesEmployee2 { get; set; }

        public DateTime Date { get; set; }

        /// <summary>
        /// Status and StatusSuperior are separate ints; changing one leaves the other unchanged.
        /// </summary>
        public int Status { get; set; }

        public int StatusSuperior { get; set; }

        public DateTime? CreatedAt { get; set; }
    }
}
