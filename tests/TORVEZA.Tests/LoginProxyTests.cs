/*
 * Runs a loopback HttpListener as the token endpoint for exactly two requests, then calls
 * LoginProxy.GetTokenByBasicAuth once with matching credentials and once with a wrong password,
 * expecting the access_token and then null. The listener checks the method, the path, the content
 * type and the exact form body, so the test also pins that the proxy appends /connect/token to the
 * given base URL and percent-encodes the space as %20 and the ampersand as %26.
 */
using MilestoneSDKWapper;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Xunit;

namespace TORVEZA.Tests
{
    public class LoginProxyTests
    {
        // A tiny identity provider: POST /IDP/connect/token with a form grant for u/p gives a token, anything else 400.
        [Fact]
        public async Task BasicAuthReadsTokenAndGivesNullWhenRefused()
        {
            int port = LocalPort.Free();
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            Task server = Task.Run(() =>
            {
                // Two iterations match the two proxy calls; a third call would never be answered
                // because GetContext blocks until a request arrives.
                for (int i = 0; i < 2; i++)
                {
                    HttpListenerContext context = listener.GetContext();
                    string body = new StreamReader(context.Request.InputStream).ReadToEnd();
                    bool ok = context.Request.HttpMethod == "POST" && context.Request.Url.AbsolutePath == "/IDP/connect/token"
                        && context.Request.ContentType == "application/x-www-form-urlencoded"
                        && body == "grant_type=password&username=u%20s&password=p%26&client_id=GrantValidatorClient";
                    byte[] answer = Encoding.UTF8.GetBytes(ok ? "{\"access_token\":\"T0K\",\"expires_in\":3600,\"token_type\":\"Bearer\",\"scope\":\"managementserver\"}" : "{\"error\":\"invalid_grant\"}");
                    context.Response.StatusCode = ok ? 200 : 400;
                    context.Response.OutputStream.Write(answer, 0, answer.Length);
                    context.Response.Close();
                }
            });

            LoginProxy proxy = new LoginProxy(null, null);
            string url = "http://127.0.0.1:" + port + "/IDP";
            Assert.Equal("T0K", await proxy.GetTokenByBasicAuth("u s", "p&", url));
            Assert.Null(await proxy.GetTokenByBasicAuth("u s", "wrong", url));
            // Awaiting the server task rethrows any exception raised on the listener thread before
            // the listener is stopped.
            await server;
            listener.Stop();
        }
    }
}
