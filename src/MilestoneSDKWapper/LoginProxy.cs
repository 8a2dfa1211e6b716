using log4net;
using Plugin.Common;
using Stylet;
using StyletIoC;
using System;
using System.Net;
using System.Threading.Tasks;
using System.Web.Script.Serialization;
using TORVEZA.Model;

namespace MilestoneSDKWapper
{
    /// <summary>
    /// Finds the identity provider of a Milestone server and asks it for an access token.
    /// </summary>
    public class LoginProxy
    {
        private const string ClientId = "GrantValidatorClient";
        private static readonly ILog Logger = LogManager.GetLogger(typeof(LoginProxy));

        /// <summary>
        /// The requests need neither the container nor the window manager.
        /// </summary>
        public LoginProxy(IContainer container, IWindowManager windowManager)
        {
        }

        /// <summary>
        /// Asks the server for its well-known uris over https first, then over http.
        /// url is the identity provider, bSSL tells which scheme answered. When none did, url and apiGateways
        /// are null and bSSL is true.
        /// </summary>
        public void GetWellknownUris(string ip, out string url, out string[] apiGateways, out bool bSSL)
        {
            url = null;
            apiGateways = null;
            bSSL = true;
            foreach (bool ssl in new[] { true, false })
            {
                string wellknownUrl = UrlHelper.CombinURL(UrlHelper.CreateHostUrl(ssl, ip, ssl ? 443 : 80), MilestoneUrls.WellknownPath);
                HTTPResponse response = HttpRequestUtils.Get(wellknownUrl, null, null);
                if (response.code != HttpStatusCode.OK)
                {
                    Logger.Warn("GetWellknownUris: " + wellknownUrl + " " + response.code + " " + response.exp?.Message);
                    continue;
                }

                MUris uris = new JavaScriptSerializer().Deserialize<MUris>(response.response);
                url = uris.IdentityProvider;
                apiGateways = uris.ApiGateways;
                bSSL = ssl;
                return;
            }
        }

        /// <summary>
        /// Token for the Windows user running this program.
        /// </summary>
        public Task<string> GetTokenByDefaultWindowsAuth(string url)
        {
            return Task.Run(() => GetToken(url, "grant_type=windows_credentials", null, true));
        }

        /// <summary>
        /// Token for a Windows user given by domain, name and password.
        /// </summary>
        public Task<string> GetTokenByCommonWindowsAuth(string user, string password, string domain, string url)
        {
            return Task.Run(() => GetToken(url, "grant_type=windows_credentials", new NetworkCredential(user, password, domain), false));
        }

        /// <summary>
        /// Token for a basic (Milestone) user.
        /// </summary>
        public Task<string> GetTokenByBasicAuth(string user, string password, string url)
        {
            string data = "grant_type=password&username=" + Uri.EscapeDataString(user) + "&password=" + Uri.EscapeDataString(password);
            return Task.Run(() => GetToken(url, data, null, false));
        }

        /// <summary>
        /// Posts the grant to the token path of the identity provider; the access token, or null when refused.
        /// </summary>
        private string GetToken(string url, string data, ICredentials credentials, bool bDefaultCredential)
        {
            HTTPResponse response = HttpRequestUtils.Post(UrlHelper.CombinURL(url, MilestoneUrls.IDPTokenPath), data + "&client_id=" + ClientId, credentials, bDefaultCredential);
            if (response.code != HttpStatusCode.OK)
            {
                Logger.Warn("GetToken: " + url + " " + response.code + " " + response.exp?.Message);
                return null;
            }

            return new JavaScriptSerializer().Deserialize<MToken>(response.response).access_token;
        }
    }
}
