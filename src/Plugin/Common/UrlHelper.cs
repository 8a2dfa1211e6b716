using System;
using System.Text;

namespace Plugin.Common
{
    internal class UrlHelper
    {
        public const string HTTPS = @"https://";
        public const string HTTP = @"http://";

        public static string CombinURL(string baseUrl, string Path)
        {
            string tPath = Path;
            StringBuilder tURL = new StringBuilder();
            tURL.Append(baseUrl);
            bool endswith = baseUrl.EndsWith("/");
            bool startswith = Path.StartsWith("/");

            // 检查是否 / 是否重复
            if (endswith && startswith)
            {
                // TrimStart removes every leading slash of the path, not just one.
                tPath = tPath.TrimStart('/');
            }
            else if (!endswith && !startswith)
            {
                tURL.Append('/');
            }
            tURL.Append(tPath);

            return tURL.ToString();
        }

        public static string CreateHostUrl(bool bSSL, string IpAddress, int Port = 443)
        {
            StringBuilder stringBuilder = new StringBuilder();
            bool bEndIP = true;//在末尾是否有"/"
            if (bSSL)
            {
                stringBuilder.Append(HTTPS);
                // "localhost", or the first label of this machine's name, is replaced by the
                // machine's full DNS name, so the URL host is the full name rather than a short
                // alias.
                if (IpAddress.ToLower() == "localhost"
                    || System.Net.Dns.GetHostEntry("").HostName.Split('.')[0].ToLower().Equals(IpAddress.ToLower()))
                {
                    string hostName = System.Net.Dns.GetHostEntry("").HostName;
                    stringBuilder.Append(hostName);
                }
                else
                {
                    stringBuilder.Append(IpAddress);
                }

                if (Port != 443)
                {
                    stringBuilder.Append(":");
                    stringBuilder.Append(Port);
                }
            }
            else
            {
                stringBuilder.Append(HTTP).Append(IpAddress);
                if (Port != 80)
                {
                    stringBuilder.Append(":");
                    stringBuilder.Append(Port);
                }
            }
            if (bEndIP)
            {
                stringBuilder.Append("/");
            }
            return stringBuilder.ToString();
        }

        public static void ParseUrl(string url, out string ip, out int port, out bool bHttps)
        {
            string parseUrl = url;
            bHttps = url.StartsWith(HTTPS);
            if (bHttps)
            {
                // Replace removes every occurrence of the scheme text, not only the prefix.
                parseUrl = url.Replace(HTTPS, "");
            }
            else
            {
                parseUrl = url.Replace(HTTP, "");
            }

            // 有些url 末尾有“/”， 有些没有。  避免不支持情况（特别是localhost）
            parseUrl = parseUrl.TrimEnd('/');
            // http://192.168.5.243:80/manage_8.0Mime.css 也存在
            if (parseUrl.Contains("/"))
            {
                int firstindex = parseUrl.IndexOf('/');
                parseUrl = parseUrl.Substring(0, firstindex);
            }
            port = bHttps ? 443 : 80;
            if (parseUrl.Contains(":"))
            {
                string[] ips = parseUrl.Split(':');
                ip = ips[0];
                // A non-numeric port throws FormatException, and nothing here catches it.
                port = Int32.Parse(ips[1]);
            }
            else {
                ip = parseUrl;
            }
        }
    }
}
