using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace track.domain.Entities
{
    [Table("CloudService")]
    public class CloudServiceDto
    {
        [Key]
        public Guid IdCloudService { get; set; }

        public Guid IdCloudServiceType { get; set; }

        public string Name { get; set; }

        public string Time { get; set; }

        public DateTime Date { get; set; }

        public int Active { get; set; }

        /// <summary>
        /// The repeat days sit in one string, and this type does not fix how they are encoded.
        /// </summary>
        public string DaysToRepeat { get; set; }
    }
}
