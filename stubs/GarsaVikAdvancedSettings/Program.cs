// Stand-in for the camera settings tool ICT/garsaVikAdvancedSettings.exe (another program, started by
// ShellViewModel.OpenGarsaVikConfigurationToolProcess): reads its argument, the URL-encoded Base64 of
// the binary-serialized GarsaVikConfigurationToolStartUpClass, and shows the camera and channel it was
// opened for until it is closed. It holds "garsaVikAdvancedSettingsMutex" until its window is shown:
// TORVEZA waits on that mutex before it looks for the tool's window.
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using System.Web;
using System.Windows.Forms;

namespace GarsaVikAdvancedSettings
{
    internal static class Program
    {
        [STAThread]
        private static void Main(string[] args)
        {
            // The start-up class lives in TORVEZA.exe, one folder up from ICT\.
            AppDomain.CurrentDomain.AssemblyResolve += (sender, e) =>
                new AssemblyName(e.Name).Name == "TORVEZA"
                    ? Assembly.LoadFrom(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "TORVEZA.exe"))
                    : null;
            object startUp;
            using (var stream = new MemoryStream(Convert.FromBase64String(HttpUtility.UrlDecode(args[0]))))
            {
                startUp = new BinaryFormatter().Deserialize(stream);
            }
            Func<string, object> get = name => startUp.GetType().GetProperty(name).GetValue(startUp);

            Mutex startupMutex = new Mutex(false, "garsaVikAdvancedSettingsMutex");
            startupMutex.WaitOne();
            Application.EnableVisualStyles();
            var form = new Form
            {
                Text = "garsaVikAdvancedSettings - " + get("IpAddress") + " / CH" + get("ChannelNo"),
                ClientSize = new Size(480, 200),
            };
            form.Controls.Add(new Label
            {
                Dock = DockStyle.Fill,
                Padding = new Padding(16),
                Font = new Font(FontFamily.GenericSansSerif, 11),
                Text = "No." + get("No") + "  " + get("Title") + "\n" +
                       "IP: " + get("IpAddress") + ":" + get("HttpPort") + "\n" +
                       "MAC: " + get("MacAddress") + "\n" +
                       "Model: " + get("Model") + "  (" + get("CameraType") + ")\n" +
                       "Channel: " + get("ChannelNo"),
            });
            form.Shown += (sender, e) => startupMutex.ReleaseMutex();
            Application.Run(form);
        }
    }
}
