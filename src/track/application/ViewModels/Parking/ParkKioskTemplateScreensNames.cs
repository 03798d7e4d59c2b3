/*
 * Lowercase names of the three kiosk template screens: idle, success, error.
 */
namespace track.application.ViewModels.Parking
{
    public static class ParkKioskTemplateScreensNames
    {
        public const string Idle = "idle";
        public const string Success = "success";
        public const string Error = "error";
    }
}
