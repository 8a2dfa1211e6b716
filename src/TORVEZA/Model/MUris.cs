/*
 * Server endpoint addresses: product version, identity provider, plain and secure management
 * servers, and API gateways.
 */
namespace TORVEZA.Model
{
    [System.Serializable]
    public class MUris
    {
        public string ProductVersion { set; get; }

        public string IdentityProvider { set; get; }

        public string UnsecureManagementServer { set; get; }

        public string SecureManagementServer { set; get; }

        // 可能是服务器IP地址， 也可能是域名
        public string[] ApiGateways { set; get; }
    }
}
