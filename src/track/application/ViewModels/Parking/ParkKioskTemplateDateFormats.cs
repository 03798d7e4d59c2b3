/*
 * Names the two date format choices, short and long, for kiosk templates.
 */
using track.domain.Entities;

namespace track.application.ViewModels.Parking
{
    public static class ParkKioskTemplateDateFormats
    {
        public const string Short = "short";
        public const string Long = "long";
    }
}
