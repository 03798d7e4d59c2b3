using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace track.domain.Entities
{
    [Table("MaterialRequest")]
    public class MaterialRequestDto
    {
        [Key]
        public Guid IdMaterialRequest { get; set; }

        public Guid IdEmployees { get; set; }

        public Guid IdMaterialRequestOptions { get; set; }

        public string Description { get; set; }

        public int Status { get; set; }

        /// <summary>
        /// Size and Quantity are both strings, so nothing in this class requires Quantity to hold a
        /// number.
        /// </summary>
        public string Size { get; set; }

        public string Quantity { get; set; }
    }
}
