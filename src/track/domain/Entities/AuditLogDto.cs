using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace track.domain.Entities
{
    [Table("AuditLog")]
    public class AuditLogDto
    {
        [Key]
        public Guid Id { get; set; }

        public Guid IdEmployees { get; set; }

        public string App { get; set; }

        public string IpAddress { get; set; }

        public string TableName { get; set; }

        /// <summary>
        /// RecordId is the Guid key of the changed row in TableName, so it is not tied to one
        /// table.
        /// </summary>
        public Guid RecordId { get; set; }

        public string Action { get; set; }

        public DateTime ActionDate { get; set; }

        /// <summary>
        /// OldValues and NewValues are free text, and this type does not fix their format.
        /// </summary>
        public string OldValues { get; set; }

        public string NewValues { get; set; }

        public string OperationType { get; set; }

        public string OperationResult { get; set; }

        public string PageName { get; set; }

        public string Browser { get; set; }

        public string Device { get; set; }
    }
}
