using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace track.domain.Entities
{
    [Table("Users")]
    public class UserDto
    {
        [Key]
        public Guid IdUsers { get; set; }

        public string Name { get; set; }

        public string Username { get; set; }

        public string Email { get; set; }

        public string Password { get; set; }

        public bool Active { get; set; }

        /// <summary>
        /// Non-nullable; a user with no employee link reads as Guid.Empty.
        /// </summary>
        public Guid IdEmployees { get; set; }
    }
}
