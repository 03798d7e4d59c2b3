using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace track.domain.Entities
{
    /// <summary>
    /// RequestedValue and ApprovedValue are both non-nullable decimals, so every row carries an
    /// approved amount, even before any approval.
    /// </summary>
    [Table("Expenses")]
    public class ExpenseDto
    {
        [Key]
        public Guid Id { get; set; }

        public Guid IdEmployees { get; set; }

        public Guid IdExpenseTypes { get; set; }

        public string Description { get; set; }

        public decimal RequestedValue { get; set; }

        public decimal ApprovedValue { get; set; }

        public int Status { get; set; }

        public bool Paid { get; set; }

        public DateTime RequestDate { get; set; }

        public DateTime? ExpectedPaymentDate { get; set; }
    }
}
