using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace track.domain.Entities
{
    [Table("TaskManagement")]
    public class TaskManagementDto
    {
        [Key]
        public Guid IdTaskManagement { get; set; }

        /// <summary>
        /// Nullable, unlike the profile and employee ids below, which read as Guid.Empty when
        /// unset.
        /// </summary>
        public Guid? IdCostCenter { get; set; }

        public string Code { get; set; }

        public string Name { get; set; }

        public Guid IdTaskManagementProfile { get; set; }

        public Guid IdEmployees { get; set; }

        public Guid? IdParent { get; set; }

        public string CodeAuxiliar { get; set; }

        public string NameDevice { get; set; }

        /// <summary>
        /// Active is an int, not a bool, so values other than 0 and 1 can be stored.
        /// </summary>
        public int Active { get; set; }

        public string Observations { get; set; }

        public int MinNumberEmployees { get; set; }

        public int MaxNumberEmployees { get; set; }

        public DateTime? UpdatedAt { get; set; }

        public DateTime? DeletedAt { get; set; }
    }
}
