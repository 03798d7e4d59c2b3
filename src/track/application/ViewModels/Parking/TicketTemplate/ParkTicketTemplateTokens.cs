using System;

namespace track.application.ViewModels.Parking.TicketTemplate
{
    /// <summary>
    /// The available tokens to compose a ticket, items of type variable carry one of these tokens in their
    /// "variable" property and are replaced with the data of the movement that created the ticket.
    /// </summary>
    public static class ParkTicketTemplateTokens
    {
        /// <summary>
        /// Values include the "${" and "}" delimiters, so an item's variable property carries the
        /// whole string, e.g. "${date}".
        /// </summary>
        public const string TicketNumber = "${ticket_number}";
        public const string QrCode = "${qrcode}";
        /// <summary>
        /// Inside this class, DateTime names this constant, not System.DateTime; write the full
        /// type name there.
        /// </summary>
        public const string DateTime = "${datetime}";
        public const string Date = "${date}";
        public const string Time = "${time}";
        public const string KioskName = "${kiosk_name}";
        public const string Image1 = "${image1}";
        public const string ServiceTicketNo = "${service_ticket_no}";
        public const string TicketHeader = "${ticket_header}";
    }
}
