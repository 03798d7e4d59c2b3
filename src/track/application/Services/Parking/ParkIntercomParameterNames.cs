/*
 * Constant names of the park intercom parameters, plus a default value for the server parameter.
 */
namespace track.application.Services.Parking
{
    public static class ParkIntercomParameterNames
    {
        public const string AppId = "ParkIntercomAppId";
        public const string AppCode = "ParkIntercomAppCode";
        public const string Account = "ParkIntercomAccount";
        public const string Server = "ParkIntercomServer";
        public const string DefaultServer = "r2sos.lionking110.com";
    }
}
