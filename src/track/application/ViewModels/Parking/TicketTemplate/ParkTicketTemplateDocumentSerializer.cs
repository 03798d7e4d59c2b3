using System.Collections.Generic;
using System.Text.Json;

namespace track.application.ViewModels.Parking.TicketTemplate
{
    /// <summary>
    /// Converts templates to and from the JSON text stored in the template files.
    /// </summary>
    public static class ParkTicketTemplateDocumentSerializer
    {
        /// <summary>
        /// Writes camelCase names and reads them in any case. Null properties are left out, so each
        /// item stores only the fields its type uses.
        /// </summary>
        private static readonly JsonSerializerOptions Options = new JsonSerializerOptions
        {
            PropertyNamingPolicy = JsonNamingPolicy.CamelCase,
            PropertyNameCaseInsensitive = true,
            WriteIndented = true,
            DefaultIgnoreCondition = System.Text.Json.Serialization.JsonIgnoreCondition.WhenWritingNull
        };

        /// <summary>Reads a template; invalid JSON throws JsonException.</summary>
        public static ParkTicketTemplateDocument Parse(string json)
        {
            // The JSON literal null deserializes to null. It is replaced by an empty document
            // here, so Parse never returns null.
            return JsonSerializer.Deserialize<ParkTicketTemplateDocument>(json, Options) ?? new ParkTicketTemplateDocument();
        }

        public static string ToJson(ParkTicketTemplateDocument document)
        {
            return JsonSerializer.Serialize(document, Options);
        }

        /// <summary>The default ticket: header, kiosk, date and time, number, QR code and service number.</summary>
        public static ParkTicketTemplateDocument CreateDefault()
        {
            // Builds a variable item, which sets only Type and Variable.
            ParkTicketTemplateItem Variable(string token) => new ParkTicketTemplateItem { Type = ParkKioskTemplateItemTypes.Variable, Variable = token };
            return new ParkTicketTemplateDocument
            {
                Items = new List<ParkTicketTemplateItem>
                {
                    Variable(ParkTicketTemplateTokens.TicketHeader),
                    Variable(ParkTicketTemplateTokens.KioskName),
                    new ParkTicketTemplateItem { Type = ParkKioskTemplateItemTypes.Date, Format = ParkKioskTemplateDateFormats.Short },
                    new ParkTicketTemplateItem { Type = ParkKioskTemplateItemTypes.Time, Format = ParkKioskTemplateTimeFormats.Hm },
                    Variable(ParkTicketTemplateTokens.TicketNumber),
                    Variable(ParkTicketTemplateTokens.QrCode),
                    Variable(ParkTicketTemplateTokens.ServiceTicketNo)
                }
            };
        }
    }
}
