using System.Collections.Generic;

namespace track.application.ViewModels.Parking.TicketTemplate
{
    /// <summary>One template as listed: its file name and the name shown.</summary>
    public sealed class ParkTicketTemplateListItem
    {
        public string FileName { get; set; }

        public string DisplayName { get; set; }
    }

    /// <summary>A ticket layout: items printed top to bottom.</summary>
    public sealed class ParkTicketTemplateDocument
    {
        public List<ParkTicketTemplateItem> Items { get; set; } = new List<ParkTicketTemplateItem>();
    }

    /// <summary>
    /// One printed item. Type is one of ParkKioskTemplateItemTypes; a variable item carries a
    /// ParkTicketTemplateTokens value in Variable; Format is a date style or time pattern; Image a
    /// file name of the template folder.
    /// </summary>
    public sealed class ParkTicketTemplateItem
    {
        public string Type { get; set; }

        public string Text { get; set; }

        public string Variable { get; set; }

        public string Format { get; set; }

        public string Image { get; set; }
    }
}
