using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace track.domain.Entities
{
    [Table("LeaveType")]
    public class LeaveTypeDto
    {
        [Key]
        public Guid IdLeaveType { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// Category is free text; no fixed set of values is enforced.
        /// </summary>
        public string Category { get; set; }
    }
}
