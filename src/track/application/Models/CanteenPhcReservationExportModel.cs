using System;

namespace track.application.Models
{
    /// <summary>A canteen reservation as PHC's canteen takes it (one row of cmarcacoes).</summary>
    public sealed class CanteenPhcReservationExportModel
    {
        public string EmployeeGroup { get; set; }

        public string EmployeeGroupDescription { get; set; }

        public string Position { get; set; }

        public string Name { get; set; }

        public string Number { get; set; }

        public string Plate { get; set; }

        public DateTime Date { get; set; }
    }
}
