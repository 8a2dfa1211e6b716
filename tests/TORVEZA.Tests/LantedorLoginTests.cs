/*
 * Each test gets a camera-list server on a free local port that serves a JSON list written to a
 * temp file, and Dispose stops it, since xUnit makes a new instance per test. The list queries go
 * through the shared LantedorHttpManager.Instance and wait for its callback. The last test drives
 * ProgressWindowViewModel's closing rules directly, through a subclass that counts close requests
 * instead of closing a window.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using LantedorServer;
using Plugin.Message;
using Plugin.Model;
using Plugin.Progress;
using Stylet;
using TORVEZA.Lantedor;
using Xunit;

namespace TORVEZA.Tests
{
    /// <summary>
    /// The Lantedor login: the camera list through LantedorHttpManager against the server
    /// stand-in, and the progress dialog closing on CloseProgressWindowEvent.
    /// </summary>
    public class LantedorLoginTests : IDisposable
    {
        /// <summary>
        /// Two cameras: the first fills every field, while the second gives only an address, a
        /// port, a count and a name, so its IsRunning must come back false.
        /// </summary>
        private const string CameraList = @"[
  { ""Ip"": ""127.0.0.1"", ""Port"": 8081, ""CameraCount"": 1, ""IsRunning"": true, ""CameraName"": ""Entrance"",
    ""Model"": ""LVN-X1210"", ""MacAddress"": ""02-00-00-00-00-01"", ""FirmwareVersion"": ""V2.10"", ""UserName"": ""admin"" },
  { ""Ip"": ""127.0.0.1"", ""Port"": 8082, ""CameraCount"": 1, ""CameraName"": ""Parking"" }
]";

        private readonly string _file = Path.GetTempFileName();
        private readonly int _port = LocalPort.Free();
        private readonly CameraListServer _server;

        public LantedorLoginTests()
        {
            File.WriteAllText(_file, CameraList);
            // The server is given operator/secret; the refusal test then sends a wrong password.
            _server = new CameraListServer(_file, "operator", "secret", _port);
            _server.Start();
        }

        public void Dispose()
        {
            _server.Stop();
            File.Delete(_file);
        }

        /// <summary>Runs the query and waits for the callback, which comes from a pool thread.</summary>
        private static Tuple<List<WPFLantedorCamera>, bool> Query(int port, string user, string password)
        {
            Tuple<List<WPFLantedorCamera>, bool> answer = null;
            using (var done = new ManualResetEventSlim())
            {
                LantedorHttpManager.Instance.BeginQueryCameraList("127.0.0.1", port.ToString(), user, password, (cameras, result) =>
                {
                    answer = Tuple.Create(cameras, result);
                    done.Set();
                });
                // Ten seconds bounds the wait; without a callback, the assertion fails instead of
                // hanging.
                Assert.True(done.Wait(TimeSpan.FromSeconds(10)), "no callback");
            }
            return answer;
        }

        [Fact]
        public void CameraListReachesCallback()
        {
            var answer = Query(_port, "operator", "secret");

            Assert.True(answer.Item2);
            Assert.Equal(2, answer.Item1.Count);
            var first = answer.Item1[0];
            // No is not in the file; the results carry 1 and 2 in list order.
            Assert.Equal(new object[] { 1, "127.0.0.1", 8081, "Entrance", "LVN-X1210", "02-00-00-00-00-01", "V2.10", "admin", true },
                new object[] { first.No, first.Ip, first.Port, first.CameraName, first.Model, first.MacAddress, first.FirmwareVersion, first.UserName, first.IsRunning });
            Assert.Equal(new object[] { 2, 8082, "Parking", false },
                new object[] { answer.Item1[1].No, answer.Item1[1].Port, answer.Item1[1].CameraName, answer.Item1[1].IsRunning });
        }

        [Fact]
        public void RefusedOrUnreachableServerGivesFalse()
        {
            var refused = Query(_port, "operator", "wrong");
            // A refused login still calls back, with false and an empty list rather than null.
            Assert.False(refused.Item2);
            Assert.Empty(refused.Item1);

            // Nothing listens on a fresh free port, so the connection fails and gives the same
            // false and empty list.
            var unreachable = Query(LocalPort.Free(), "operator", "secret");
            Assert.False(unreachable.Item2);
            Assert.Empty(unreachable.Item1);
        }

        private class ClosingProgress : ProgressWindowViewModel
        {
            public int Closed;

            public ClosingProgress(IEventAggregator eventAggregator) : base(eventAggregator)
            {
            }

            /// <summary>
            /// Counts instead of closing, since the test has no window.
            /// </summary>
            public override void RequestClose(bool? dialogResult = null)
            {
                Closed++;
            }

            public void ShowView()
            {
                // Calls the protected OnViewLoaded, as a loaded view would.
                OnViewLoaded();
            }
        }

        [Fact]
        public void ProgressWindowClosesOnCloseProgressWindowEvent()
        {
            var eventAggregator = new EventAggregator();
            var shown = new ClosingProgress(eventAggregator);
            shown.ShowView();
            // A refused login can answer before the dialog is shown: it closes once its view has loaded.
            var notYetShown = new ClosingProgress(eventAggregator);

            // Two events are sent: the shown dialog closes only once, and the one not yet shown
            // waits.
            eventAggregator.Publish(new CloseProgressWindowEvent());
            eventAggregator.Publish(new CloseProgressWindowEvent());

            Assert.Equal(1, shown.Closed);
            Assert.Equal(0, notYetShown.Closed);
            // The close held back from before loading happens as soon as the view loads.
            notYetShown.ShowView();
            Assert.Equal(1, notYetShown.Closed);
        }
    }
}
