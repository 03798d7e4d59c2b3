using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace track.domain.Entities
{
    [Table("CountPeople")]
    public class CountPeopleDto
    {
        [Key]
        public Guid IdCountPeople { get; set; }

        public Guid IdDevices { get; set; }

        public DateTime RegisterDate { get; set; }

        /// <summary>
        /// These counts are ints, while DeviceDto.EntryValue is a double.
        /// </summary>
        public int EntryValue { get; set; }

        public int ExitValue { get; set; }

        public int TypeRegister { get; set; }
    }
}
