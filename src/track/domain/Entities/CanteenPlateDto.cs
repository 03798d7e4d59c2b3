using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace track.domain.Entities
{
    [Table("CanteenPlates")]
    public class CanteenPlateDto
    {
        [Key]
        public Guid Id { get; set; }

        /// <summary>
        /// Guid key of a CanteenPlatesType row, which is the Id of CanteenPlateTypeDto.
        /// </summary>
        public Guid IdCanteenPlatesType { get; set; }

        public string Name { get; set; }

        public DateTime? DeletedAt { get; set; }
    }
}
