/*
 * .NET custom time formats in 24-hour clock, with or without seconds.
 */
namespace track.application.ViewModels.Parking
{
    public static class ParkKioskTemplateTimeFormats
    {
        public const string Hm = "HH:mm";
        public const string Hms = "HH:mm:ss";
    }
}
