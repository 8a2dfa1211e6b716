using System;
using System.Threading.Tasks;
using Stylet;
using StyletIoC;

namespace Plugin.Common
{
    public class LoginProxy
    {
        public LoginProxy(IContainer container, IWindowManager windowManager)
        {
        }

        public void GetWellknownUris(string ip, out string url, out string[] apiGateways, out bool bSSL) => throw new NotImplementedException();

        public Task<string> GetTokenByDefaultWindowsAuth(string url) => throw new NotImplementedException();

        public Task<string> GetTokenByCommonWindowsAuth(string user, string password, string domain, string url) => throw new NotImplementedException();

        public Task<string> GetTokenByBasicAuth(string user, string password, string url) => throw new NotImplementedException();
    }
}
