/*
 * Lowercase names for the eight kinds of item in a park kiosk template; ordinal string comparison
 * would not match "Image" to "image".
 */
namespace track.application.ViewModels.Parking
{
    public static class ParkKioskTemplateItemTypes
    {
        public const string Image = "image";
        public const string Text = "text";
        public const string Variable = "variable";
        public const string Date = "date";
        public const string Time = "time";
        public const string Html = "html";
        public const string Shape = "shape";
        public const string Multimedia = "multimedia";
    }
}
