/*
 * Sends blocking HTTP GET and POST requests that ask for JSON, and wraps the outcome in an
 * HTTPResponse instead of throwing. Both methods build a one-shot request with keep-alive off and
 * a 2000 ms timeout. Each uses either the process's default credentials or the supplied ones, and
 * hooks the same certificate callback. That callback depends on two static flags shared by every
 * request in the process: with _certValid off it accepts only error-free certificates, with it on
 * it tolerates expiry errors, and _certValidTime then adds its own date check.
 */
using TORVEZA.Model;
using System;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Text;

namespace Plugin.Common
{
    public class HttpRequestUtils
    {
        private const int ImageSize = 640;
        private const string GETMETHOD = "Get";
        private const string POSTMETHOD = "Post";
        /// <summary>
        /// Milliseconds; it covers both getting the request stream and getting the response, so a
        /// slow server ends in the catch block and a 500 result.
        /// </summary>
        private const int TIMEOUT = 2000;
        /// <summary>
        /// Static, so one setting governs certificate checking for every request in the process; it
        /// is false unless set.
        /// </summary>
        private static bool _certValid;
        /// <summary>
        /// Consulted only when _certValid is true; it turns on the explicit validity-date check.
        /// </summary>
        private static bool _certValidTime;
        public static HTTPResponse Get(
            string url,
             string token,
            ICredentials credentials,
            bool bDefaultCredential = false)
        {
            HttpWebRequest httpWebRequest = null;
            HttpWebResponse httpWebResponse = null;
            HTTPResponse result = new HTTPResponse();

            try
            {
                httpWebRequest = (HttpWebRequest)(WebRequest.Create(url));
                httpWebRequest.Method = GETMETHOD;
                httpWebRequest.KeepAlive = false;
                httpWebRequest.Timeout = TIMEOUT;
                httpWebRequest.Accept = "application/json";
                // A null or empty token sends no Authorization header, so the call relies on
                // credentials alone.
                if (!string.IsNullOrEmpty(token))
                {
                    httpWebRequest.Headers.Add("Authorization: Bearer " + token);
                }

                // Default credentials take precedence: when requested, the credentials argument is
                // ignored entirely.
                if (bDefaultCredential)
                {
                    httpWebRequest.UseDefaultCredentials = true;
                }
                else
                {
                    httpWebRequest.UseDefaultCredentials = false;
                    if (credentials != null)
                    {
                        httpWebRequest.Credentials = credentials;
                    }
                }

                // Set on the request itself rather than globally, so only these calls use this
                // check.
                httpWebRequest.ServerCertificateValidationCallback =
                   new RemoteCertificateValidationCallback(
                       OnRemoteCertificateValidationCallback);

                // GetResponse throws WebException for error status codes, so a 401 or 404 from the
                // server reaches the catch block and is reported as 500, with the WebException in
                // exp.
                httpWebResponse = (HttpWebResponse)(httpWebRequest.GetResponse());
                result.code = httpWebResponse.StatusCode;
                using (StreamReader sr = new StreamReader(httpWebResponse.GetResponseStream(), Encoding.GetEncoding("utf-8")))
                {
                    result.response = sr.ReadToEnd();
                }
            }
            catch (Exception ex)
            {
                // Every failure, whether transport or HTTP status, becomes 500; callers tell a
                // real response from a failure by exp being non-null.
                result.code = HttpStatusCode.InternalServerError;
                result.exp = ex;
                result.response = "";
            }
            finally
            {
                if (httpWebRequest != null)
                {
                    // Abort releases the connection whether or not the call succeeded; any body
                    // has already been read by then.
                    httpWebRequest.Abort();
                }
            }
            return result;
        }

        public static HTTPResponse Post(
            string url,
            string data,
            ICredentials credentials,
            bool bDefaultCredential = false)
        {
            HttpWebRequest httpWebRequest = null;
            HttpWebResponse httpWebResponse = null;
            HTTPResponse result = new HTTPResponse();
            try
            {
                httpWebRequest = (HttpWebRequest)(WebRequest.Create(url));
                httpWebRequest.Method = POSTMETHOD;
                httpWebRequest.KeepAlive = false;
                httpWebRequest.Timeout = TIMEOUT;
                httpWebRequest.Accept = "application/json";
                // The body is sent as form data, so data must already be URL-encoded key=value
                // pairs.
                httpWebRequest.ContentType = "application/x-www-form-urlencoded";
                if (bDefaultCredential)
                {
                    httpWebRequest.UseDefaultCredentials = true;
                }
                else
                {
                    httpWebRequest.UseDefaultCredentials = false;
                    if (credentials != null)
                    {
                        httpWebRequest.Credentials = credentials;
                    }
                }

                httpWebRequest.ServerCertificateValidationCallback =
                    new RemoteCertificateValidationCallback(
                        OnRemoteCertificateValidationCallback);


                // The body must be written and the stream closed before GetResponse; null data
                // makes GetBytes throw, which ends in the 500 path.
                using (Stream reqStream = httpWebRequest.GetRequestStream())
                {
                    byte[] data8 = Encoding.UTF8.GetBytes(data);
                    reqStream.Write(data8, 0, data8.Length);
                    reqStream.Close();
                }

                httpWebResponse = (HttpWebResponse)(httpWebRequest.GetResponse());
       
                result.code = httpWebResponse.StatusCode;
                using (StreamReader sr = new StreamReader(httpWebResponse.GetResponseStream(), Encoding.GetEncoding("utf-8")))
                {
                    result.response = sr.ReadToEnd();
                }
            }
            catch (Exception ex)
            {
                result.code = HttpStatusCode.InternalServerError;
                result.exp = ex;
                result.response = "";
            }
            finally
            {
                if (httpWebRequest != null)
                {
                    httpWebRequest.Abort();
                }
            }

            return result;
        }

        public static bool OnRemoteCertificateValidationCallback(
          object sender,
          X509Certificate certificate,
          X509Chain chain,
          SslPolicyErrors sslPolicyErrors)
        {
            // Baseline: accept only when the SSL stack reported no errors; this stays the result
            // whenever _certValid is false or the sender is not an HttpWebRequest.
            bool result = sslPolicyErrors == SslPolicyErrors.None;

            if (sender is HttpWebRequest)
            {
                var request = (HttpWebRequest)sender;
                if (_certValid)
                {
                    // Start from acceptance and let each error category below veto it; a name
                    // mismatch or a missing certificate always rejects.
                    result = true;

                    if ((sslPolicyErrors & SslPolicyErrors.RemoteCertificateNameMismatch)
                    == SslPolicyErrors.RemoteCertificateNameMismatch)
                    {
                        result = false;
                    }

                    if ((sslPolicyErrors & SslPolicyErrors.RemoteCertificateChainErrors)
                    == SslPolicyErrors.RemoteCertificateChainErrors)
                    {
                        // Chain errors are forgiven only if some chain status is NotTimeValid, and
                        // then the other statuses in that chain are forgiven too; an expired but
                        // trusted certificate passes, while an untrusted root with no time error
                        // fails.
                        bool bTimeOut = false;
                        // 忽略证书有效性检查，但是仍然检查证书链相关错误
                        foreach (var st in chain.ChainStatus)
                        {
                            if ((st.Status & X509ChainStatusFlags.NotTimeValid)
                            == X509ChainStatusFlags.NotTimeValid)
                            {
                                bTimeOut = true;
                            }
                        }
                        if (bTimeOut == false)
                        {
                            result = false;
                        }
                    }

                    if ((sslPolicyErrors & SslPolicyErrors.RemoteCertificateNotAvailable)
                    == SslPolicyErrors.RemoteCertificateNotAvailable)
                    {
                        result = false;
                    }

                    // Runs after the expiry tolerance, so with both flags on, an expired
                    // certificate is rejected again by the date check.
                    if (_certValidTime)
                    {
                        // 证书有效性校验
                        if (!ValidationServerCertificate(certificate, chain))
                        {
                            result = false;
                        }
                    }
                }
            }
            return result;
        }

        // 校验证书有效性
        private static bool ValidationServerCertificate(X509Certificate certificate, X509Chain chain)
        {
            // Starts true and each failed check clears it; a failed parse leaves that date at
            // DateTime.MinValue, but the result is already false.
            bool result = true;
            DateTime notBefore, notAfter;
            // Compares against the chain's verification time rather than reading the clock again.
            DateTime nowTime = chain.ChainPolicy.VerificationTime;
            if (!DateTime.TryParse(certificate.GetEffectiveDateString(), out notBefore))
            {
                result = false;
            }
            // The certificate date strings are in local time and are parsed with the current
            // culture.
            if (!DateTime.TryParse(certificate.GetExpirationDateString(), out notAfter))
            {
                result = false;
            }
            // The window is inclusive: a time equal to either bound still passes.
            if (nowTime < notBefore || nowTime > notAfter)
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Accepts any certificate whatever the errors; neither Get nor Post registers it.
        /// </summary>
        public static bool OnIgnoreRemoteCertificateValidationCallback(
            object sender,
            X509Certificate certificate,
            X509Chain chain,
            SslPolicyErrors sslPolicyErrors)
        {
            return true;
        }
    }
}
