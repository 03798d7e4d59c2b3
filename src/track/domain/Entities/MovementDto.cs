using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace track.domain.Entities
{
    /// <summary>
    /// The table name Moviments is spelled differently from the class name, so keep the attribute
    /// string as it is when renaming.
    /// </summary>
    [Table("Moviments")]
    public class MovementDto
    {
        [Key]
        public Guid IdMoviments { get; set; }

        public Guid IdEmployee { get; set; }

        /// <summary>
        /// Date is stored beside separate Day, Month and Year columns; nothing here keeps them in
        /// step.
        /// </summary>
        public DateTime Date { get; set; }

        public int Day { get; set; }

        public int Month { get; set; }

        public int Year { get; set; }

        public Guid MovimentType { get; set; }

        public Guid IdMovimentsDirection { get; set; }

        public Guid Device { get; set; }

        public Guid IdDoor { get; set; }

        /// <summary>
        /// DoorID is an int while IdDoor is a Guid, and nothing here ties the two together.
        /// </summary>
        public int DoorID { get; set; }

        public bool IsTimeMoviment { get; set; }

        public bool IsAccessMoviment { get; set; }

        public bool IsTelework { get; set; }

        public bool Approved { get; set; }

        public bool ApprovedBySuperior { get; set; }

        public int AprovmentLevel { get; set; }

        public int InsertType { get; set; }

        public bool DriveMovement { get; set; }

        public bool ManualyClassified { get; set; }

        public int EventType { get; set; }

        public string WorkCode { get; set; }

        public string InfoString { get; set; }

        public string Justification { get; set; }

        public Guid? IdZones { get; set; }

        public double? Latitude { get; set; }

        public double? Longitude { get; set; }

        public DateTime DateAdd { get; set; }

        public DateTime? CreatedAt { get; set; }

        public DateTime? DeletedAt { get; set; }
    }
}
