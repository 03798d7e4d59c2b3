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

        public Guid? IdCostCenter { get; set; }

        public string Code { get; set; }

        public string Name { get; set; }

        public DateTime? DeletedAt { get; set; }
    }
}
