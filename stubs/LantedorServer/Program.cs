// Stand-in for the Lantedor camera management server (a server that commands cameras, not
// served here): it answers the program's camera list request (GET /api/v1/cameras with HTTP Basic
// credentials) from a camera list file read at start, and refuses other credentials with 401.
// Usage: LantedorServer.exe <camera list file> <user> <password> [port, 4590 by default]
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Web.Script.Serialization;

namespace LantedorServer
{
    /// <summary>One camera of the list, with the fields the program reads.</summary>
    public class Camera
    {
        public int No { get; set; }
        public bool IsRunning { get; set; }
        public string Ip { get; set; }
        public int Port { get; set; } = 80;
        public int CameraCount { get; set; } = 1;
        public string CameraName { get; set; }
        public string CameraType { get; set; }
        public string Manufacturer { get; set; }
        public string Model { get; set; }
        public string MacAddress { get; set; }
        public string Guid { get; set; }
        public string HardwareVersion { get; set; }
        public string FirmwareVersion { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
    }

    public class CameraListServer
    {
        public const string CameraListPath = "/api/v1/cameras";

        private readonly HttpListener listener = new HttpListener();
        private readonly List<Camera> cameras;
        private readonly string userName;
        private readonly string password;

        /// <summary>Reads the camera list file (a JSON array of cameras); No counts from 1 where the file leaves it out.</summary>
        public CameraListServer(string cameraListFile, string userName, string password, int port)
        {
            cameras = new JavaScriptSerializer().Deserialize<List<Camera>>(File.ReadAllText(cameraListFile));
            for (int i = 0; i < cameras.Count; i++)
            {
                if (cameras[i].No == 0)
                {
                    cameras[i].No = i + 1;
                }
            }
            this.userName = userName;
            this.password = password;
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Prefixes.Add("http://localhost:" + port + "/");
        }

        public int CameraCount => cameras.Count;

        public void Start()
        {
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            listener.Close();
        }

        private void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                try
                {
                    Answer(context);
                }
                catch (Exception ex)
                {
                    Console.WriteLine("request failed: " + ex.Message);
                }
            }
        }

        private void Answer(HttpListenerContext context)
        {
            var request = context.Request;
            var response = context.Response;
            string body = "";
            if (request.HttpMethod != "GET" || request.Url.AbsolutePath.TrimEnd('/') != CameraListPath)
            {
                response.StatusCode = 404;
            }
            else if (!IsAuthorized(request.Headers["Authorization"]))
            {
                // The challenge makes the client send its credentials; wrong ones get it again.
                response.StatusCode = 401;
                response.AddHeader("WWW-Authenticate", "Basic realm=\"Lantedor\"");
            }
            else
            {
                response.ContentType = "application/json";
                body = new JavaScriptSerializer().Serialize(cameras);
            }
            Console.WriteLine("{0} {1} -> {2}", request.HttpMethod, request.Url.AbsolutePath, response.StatusCode);
            byte[] data = Encoding.UTF8.GetBytes(body);
            response.ContentLength64 = data.Length;
            response.OutputStream.Write(data, 0, data.Length);
            response.Close();
        }

        // Read by hand: Mono's HttpListener with AuthenticationSchemes.Basic now and then loses
        // the request that follows its own 401 challenge, and the client times out.
        private bool IsAuthorized(string authorization)
        {
            if (authorization == null || !authorization.StartsWith("Basic ", StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }
            string pair;
            try
            {
                pair = Encoding.UTF8.GetString(Convert.FromBase64String(authorization.Substring(6).Trim()));
            }
            catch (FormatException)
            {
                return false;
            }
            int colon = pair.IndexOf(':');
            return colon >= 0 && pair.Substring(0, colon) == userName && pair.Substring(colon + 1) == password;
        }
    }

    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 3)
            {
                Console.WriteLine("usage: LantedorServer.exe <camera list file> <user> <password> [port]");
                return 1;
            }
            int port = args.Length > 3 ? int.Parse(args[3]) : 4590;
            var server = new CameraListServer(args[0], args[1], args[2], port);
            server.Start();
            Console.WriteLine("Lantedor stand-in on 127.0.0.1:{0}, {1} cameras; press Enter to stop.", port, server.CameraCount);
            Console.ReadLine();
            server.Stop();
            return 0;
        }
    }
}
