using System.Collections.Generic;
using track.application.ViewModels.Parking.TicketTemplate;

namespace track.application.Interfaces
{
    /// <summary>The parking ticket templates (JSON) and their images in one folder.</summary>
    public interface IParkTicketTemplateStorage
    {
        IReadOnlyList<ParkTicketTemplateListItem> List();

        /// <summary>
        /// The return is nullable, so a load can give null.
        /// </summary>
        ParkTicketTemplateDocument? Load(string fileName);

        bool Save(string fileName, ParkTicketTemplateDocument document);

        bool Delete(string fileName);

        bool Exists(string fileName);

        bool Create(string fileName);

        /// <summary>
        /// The return is nullable, so there may be no image.
        /// </summary>
        byte[]? GetImage(string fileName);

        bool SaveImage(string fileName, byte[] bytes);

        IReadOnlyList<string> ListImages();

        void EnsureSeeded();
    }
}
