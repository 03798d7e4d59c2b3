using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace track.domain.Entities
{
    [Table("VisitorCardRequisition")]
    public class VisitorCardRequisitionDto
    {
        [Key]
        public Guid IdVisitorCardRequisition { get; set; }

        public Guid IdVisitor { get; set; }

        public string CardNumber { get; set; }

        public Guid IdCardProfile { get; set; }

        /// <summary>
        /// Balance is text, not a number.
        /// </summary>
        public string Balance { get; set; }

        /// <summary>
        /// RequisitionDate may be null, while ExpiringDate is always set.
        /// </summary>
        public DateTime? RequisitionDate { get; set; }

        public DateTime ExpiringDate { get; set; }

        public DateTime? UpdatedAt { get; set; }
    }
}
