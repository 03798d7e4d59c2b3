using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace track.domain.Entities
{
    [Table("EmployeesPictures")]
    public class EmployeePictureDto
    {
        [Key]
        public Guid IdEmployeesPictures { get; set; }

        public Guid IdEmployee { get; set; }

        public string ImageName { get; set; }

        /// <summary>
        /// The image bytes sit in the row itself, and the type allows a null array.
        /// </summary>
        public byte[] ImageBytes { get; set; }

        public DateTime? DeletedAt { get; set; }
    }
}
