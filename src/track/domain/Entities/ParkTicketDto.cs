using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace track.domain.Entities
{
    [Table("ParkTickets")]
    public class ParkTicketDto
    {
        [Key]
        public Guid IdParkTickets { get; set; }

        public Guid IdDevices { get; set; }

        public DateTime IssuedAt { get; set; }

        /// <summary>
        /// AlreadyEnter and AlreadyExit are ints, not bools, so values beyond 0 and 1 can be
        /// stored.
        /// </summary>
        public int AlreadyEnter { get; set; }

        public int AlreadyExit { get; set; }

        /// <summary>
        /// PaidAt and AmountPaid are nullable and set independently; nothing here keeps both null
        /// or both filled.
        /// </summary>
        public DateTime? PaidAt { get; set; }

        public decimal? AmountPaid { get; set; }

        public int? NPedido { get; set; }

        public string PosArticleCode { get; set; }

        public Guid? IdParkingTariffs { get; set; }

        public string PaidDocumentId { get; set; }

        public DateTime? CreatedAt { get; set; }

        public DateTime? UpdatedAt { get; set; }

        public DateTime? DeletedAt { get; set; }
    }
}
