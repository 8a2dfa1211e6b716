/*
 * Holds a mutable static base URL and SSL flag together with constant REST paths. WellknownPath
 * and HardwarePath are formed by prefixing "/API", so HardwarePath is "/API/rest/v1/hardware",
 * while IDPTokenPath carries no prefix.
 */
namespace MilestoneSDKWapper
{
    class MilestoneUrls
    {
        public static string APIBaseUrl = "http://localhost/";
        public static bool bSSL = true;

        private const string API = "/API";
        private const string wellknown = "/.well-known/uris";
        private const string hardware = "/rest/v1/hardware";
        public const string IDPTokenPath = "/connect/token";

        public const string WellknownPath = API + wellknown;
        public const string HardwarePath = API + hardware;
    }
}
