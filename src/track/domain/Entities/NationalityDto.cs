using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace track.domain.Entities
{
    /// <summary>
    /// The table name Nationality is singular, unlike most of the table names used alongside it.
    /// </summary>
    [Table("Nationality")]
    public class NationalityDto
    {
        [Key]
        public Guid IdNationality { get; set; }

        public string Name { get; set; }
    }
}
