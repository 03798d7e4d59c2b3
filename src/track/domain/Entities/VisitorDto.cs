using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace track.domain.Entities
{
    [Table("Visitors")]
    public class VisitorDto
    {
        [Key]
        public Guid IdVisitors { get; set; }

        public int Number { get; set; }

        public string Name { get; set; }

        public bool Active { get; set; }

        /// <summary>
        /// AllowAcess, AllowNegativeBalance and Active are independent flags.
        /// </summary>
        public bool AllowAcess { get; set; }

        public bool AllowNegativeBalance { get; set; }

        public int Master { get; set; }

        public Guid IdCardProfile { get; set; }

        /// <summary>
        /// Nullable, unlike IdCardProfile, IdDocuments and IdUsers, which read as Guid.Empty when
        /// unset.
        /// </summary>
        public Guid? IdVisitorCardRequisition { get; set; }

        public Guid IdDocuments { get; set; }

        public Guid IdUsers { get; set; }

        public string CompanyDecrypt { get; set; }

        public string ObservationsDecrypt { get; set; }

        public DateTime? DeletedAt { get; set; }
    }
}
