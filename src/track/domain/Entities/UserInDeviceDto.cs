using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace track.domain.Entities
{
    /// <summary>
    /// Join row linking an employee to a device by Guid.
    /// </summary>
    [Table("UsersInDevices")]
    public class UserInDeviceDto
    {
        [Key]
        public Guid Id_UsersInDevices { get; set; }

        public Guid Id_Employees { get; set; }

        public Guid Id_Device { get; set; }
    }
}
