// Stands in for the network cameras that the program logs in to over HTTP (Plugin.Common.HttpHelper):
// each camera of the configuration file listens on its own port of 127.0.0.1, asks for HTTP Basic
// authentication against its configured user name and password, and answers
//   /cgi-bin/getinfo?file=1            KEY=VALUE lines (SERIAL, NAME, MAC)
//   /cgi-bin/getdata?req=CAMTITLE      "CAMTITLE,<title>" (HTML-encoded), or "CAMTITLE,Not support" without a title
//   /cgi-bin/camera?resolution=W[&ch=n] a JPEG image W pixels wide of channel n (1 without ch)
// Usage: CameraServer.exe [cameras.json]   (Enter stops it)
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using System.Web.Script.Serialization;

namespace CameraServer
{
    /// <summary>One camera of the configuration file.</summary>
    public class CameraConfig
    {
        public int Port { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public string Serial { get; set; }
        public string Model { get; set; }
        public string Mac { get; set; }
        public string Title { get; set; }
        public int Channels { get; set; } = 1;
    }

    public class CameraServer : IDisposable
    {
        private readonly List<HttpListener> _listeners = new List<HttpListener>();

        public static List<CameraConfig> ReadConfig(string path)
        {
            return new JavaScriptSerializer().Deserialize<List<CameraConfig>>(File.ReadAllText(path));
        }

        public static void Main(string[] args)
        {
            var path = args.Length > 0 ? args[0] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "cameras.json");
            using (var server = new CameraServer())
            {
                foreach (var camera in ReadConfig(path))
                {
                    server.Start(camera);
                    Console.WriteLine("camera {0} on http://127.0.0.1:{1}/ ({2} channel(s))", camera.Serial, camera.Port, camera.Channels);
                }
                Console.WriteLine("Enter stops the cameras.");
                Console.ReadLine();
            }
        }

        /// <summary>Starts answering for one camera on its port.</summary>
        public void Start(CameraConfig camera)
        {
            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + camera.Port + "/");
            listener.Start();
            _listeners.Add(listener);
            Task.Run(() =>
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
                    Task.Run(() => Answer(context, camera));
                }
            });
        }

        private static void Answer(HttpListenerContext context, CameraConfig camera)
        {
            var request = context.Request;
            var response = context.Response;
            try
            {
                if (!IsAuthorized(request, camera))
                {
                    response.StatusCode = 401;
                    response.AddHeader("WWW-Authenticate", "Basic realm=\"camera\"");
                    return;
                }
                var path = request.Url.AbsolutePath;
                if (path == "/cgi-bin/getinfo" && request.QueryString["file"] == "1")
                {
                    WriteText(response, "SERIAL=" + camera.Serial + "\r\nNAME=" + camera.Model + "\r\nMAC=" + camera.Mac + "\r\n");
                }
                else if (path == "/cgi-bin/getdata" && request.QueryString["req"] == "CAMTITLE")
                {
                    WriteText(response, "CAMTITLE," + (string.IsNullOrEmpty(camera.Title) ? "Not support" : WebUtility.HtmlEncode(camera.Title)) + "\r\n");
                }
                else if (path == "/cgi-bin/camera" && int.TryParse(request.QueryString["resolution"], out int width) && width > 0)
                {
                    var ch = request.QueryString["ch"] == null ? 1 : int.Parse(request.QueryString["ch"]);
                    if (ch < 1 || ch > camera.Channels)
                    {
                        response.StatusCode = 404;
                        return;
                    }
                    var image = MakeJpeg(width, camera.Port * 10 + ch);
                    response.ContentType = "image/jpeg";
                    response.ContentLength64 = image.Length;
                    response.OutputStream.Write(image, 0, image.Length);
                }
                else
                {
                    response.StatusCode = 404;
                }
            }
            catch (Exception)
            {
                response.StatusCode = 500;
            }
            finally
            {
                response.Close();
            }
        }

        // Read by hand: Mono's HttpListener with AuthenticationSchemes.Basic now and then loses
        // the request that follows its own 401 challenge, and the client times out.
        private static bool IsAuthorized(HttpListenerRequest request, CameraConfig camera)
        {
            var header = request.Headers["Authorization"];
            if (header == null || !header.StartsWith("Basic ", StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }
            var pair = Encoding.UTF8.GetString(Convert.FromBase64String(header.Substring(6).Trim()));
            return pair == camera.UserName + ":" + camera.Password;
        }

        private static void WriteText(HttpListenerResponse response, string text)
        {
            var bytes = Encoding.UTF8.GetBytes(text);
            response.ContentType = "text/plain; charset=utf-8";
            response.ContentLength64 = bytes.Length;
            response.OutputStream.Write(bytes, 0, bytes.Length);
        }

        /// <summary>
        /// A plain 4:3 image in a colour of its own per camera and channel, with a comment segment
        /// (FFFE) right after the start marker, where the program looks for the frame encryption mark.
        /// </summary>
        private static byte[] MakeJpeg(int width, int seed)
        {
            byte[] jpeg;
            using (var bitmap = new Bitmap(width, width * 3 / 4))
            using (var graphics = Graphics.FromImage(bitmap))
            using (var stream = new MemoryStream())
            {
                var random = new Random(seed);
                graphics.Clear(Color.FromArgb(random.Next(256), random.Next(256), random.Next(256)));
                bitmap.Save(stream, ImageFormat.Jpeg);
                jpeg = stream.ToArray();
            }
            var comment = Encoding.ASCII.GetBytes("CameraServer");
            var result = new MemoryStream();
            result.Write(jpeg, 0, 2);
            result.Write(new byte[] { 0xFF, 0xFE, 0, (byte)(comment.Length + 2) }, 0, 4);
            result.Write(comment, 0, comment.Length);
            result.Write(jpeg, 2, jpeg.Length - 2);
            return result.ToArray();
        }

        public void Dispose()
        {
            foreach (var listener in _listeners)
            {
                listener.Close();
            }
        }
    }
}
