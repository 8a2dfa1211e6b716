/*
 * Result of HttpRequestUtils Get and Post: status, any caught exception, and the body.
 */
using System;
using System.Net;

namespace TORVEZA.Model
{
    public class HTTPResponse
    {
        public HttpStatusCode code { get; set; }
        public Exception exp { get; set; }
        public string response { get; set; }
    }
}
