/*
 * Tests the camera login run and camera queries against an in-process camera server on free local
 * ports, reaching HttpHelper's methods by reflection, and tests the saved credentials against a
 * throwaway SQLite file. Run replaces the shared TaskHelper.Instance callback each time, which
 * works because xUnit runs the tests of one class one after another.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using CameraServer;
using Plugin.Common;
using Plugin.Model;
using Xunit;

namespace TORVEZA.Tests
{
    /// <summary>
    /// Camera login run (TaskHelper over HttpHelper) against the camera stand-in, and the saved camera credentials.
    /// </summary>
    public class CameraLoginTests
    {
        /// <summary>Runs one login over the cameras and returns each callback's camera, waiting for one per camera (one for no cameras).</summary>
        private static WPFLantedorCamera[] Run(ObservableCollection<WPFLantedorCamera> cameras, CancellationTokenSource cancel)
        {
            var reported = new ConcurrentQueue<WPFLantedorCamera>();
            // One signal per camera, but at least one, because a run over no cameras still calls
            // back once (with null, as the empty-list test shows); for two cameras the count is 2.
            var done = new CountdownEvent(Math.Max(cameras.Count, 1));
            TaskHelper.Instance.CameraLoginAsyncCallback = camera => { reported.Enqueue(camera); done.Signal(); };
            TaskHelper.Instance.CameraLoginListAsync(cameras, cancel);
            // Thirty seconds bounds a hung run, so a timeout fails the test instead of blocking
            // it.
            Assert.True(done.Wait(TimeSpan.FromSeconds(30)));
            // A callback beyond the expected count is queued before its Signal throws, so this
            // pause lets it land and the length checks catch a camera reported twice.
            Thread.Sleep(200);
            return reported.ToArray();
        }

        [Fact]
        public void LoginRun_FillsCameraDataAndGivesOkAndNg_OneCallbackEach()
        {
            var port1 = LocalPort.Free();
            var port2 = LocalPort.Free();
            using (var server = new CameraServer.CameraServer())
            {
                // Camera one accepts admin/12345 and has two channels; camera two expects a
                // different password, so the same credentials give NG there.
                server.Start(new CameraConfig { Port = port1, UserName = "admin", Password = "12345", Serial = "SN-1", Model = "LVN-X1210", Mac = "02-00-00-00-00-01", Title = "Gate & Door", Channels = 2 });
                server.Start(new CameraConfig { Port = port2, UserName = "admin", Password = "other", Serial = "SN-2", Model = "LVN-S8410", Mac = "02-00-00-00-00-02" });
                var ok = new WPFLantedorCamera { Ip = "127.0.0.1", Port = port1, UserName = "admin", Password = "12345", CameraCount = 2 };
                var ng = new WPFLantedorCamera { Ip = "127.0.0.1", Port = port2, UserName = "admin", Password = "12345" };

                var reported = Run(new ObservableCollection<WPFLantedorCamera> { ok, ng }, new CancellationTokenSource());

                Assert.Equal(2, reported.Length);
                Assert.Contains(ok, reported);
                Assert.Contains(ng, reported);
                Assert.Equal(LoginResultEnum.OK, ok.LoginResult);
                Assert.Equal("SN-1", ok.SerialNo);
                Assert.Equal("LVN-X1210", ok.Model);
                Assert.Equal("02-00-00-00-00-01", ok.MacAddress);
                Assert.Equal("Gate & Door", ok.CameraName);
                Assert.Equal(LoginResultEnum.NG, ng.LoginResult);
                // A failed login leaves the camera's data unfilled.
                Assert.Null(ng.SerialNo);
            }
        }

        [Fact]
        public void LoginRun_TitleWithComma_IsTheCameraName()
        {
            var port = LocalPort.Free();
            using (var server = new CameraServer.CameraServer())
            {
                server.Start(new CameraConfig { Port = port, UserName = "admin", Password = "12345", Serial = "SN-1", Model = "LVN-X1210", Mac = "02-00-00-00-00-01", Title = "Lobby, North" });
                // The name set beforehand must be replaced by the server's title, comma included,
                // so the title is not split at the comma.
                var camera = new WPFLantedorCamera { Ip = "127.0.0.1", Port = port, UserName = "admin", Password = "12345", CameraName = "from server" };

                Run(new ObservableCollection<WPFLantedorCamera> { camera }, new CancellationTokenSource());

                Assert.Equal(LoginResultEnum.OK, camera.LoginResult);
                Assert.Equal("Lobby, North", camera.CameraName);
            }
        }

        [Fact]
        public void LoginRun_Cancelled_StillReportsEveryCamera()
        {
            // Nothing listens on these ports, and the source is cancelled before the run starts.
            var cameras = new ObservableCollection<WPFLantedorCamera>
            {
                new WPFLantedorCamera { Ip = "127.0.0.1", Port = LocalPort.Free() },
                new WPFLantedorCamera { Ip = "127.0.0.1", Port = LocalPort.Free() },
                new WPFLantedorCamera { Ip = "127.0.0.1", Port = LocalPort.Free() },
            };
            var cancel = new CancellationTokenSource();
            cancel.Cancel();

            var reported = Run(cameras, cancel);

            Assert.Equal(3, reported.Length);
            // Every camera is still reported once and marked Cancel, so a caller that waits for
            // one callback per camera is not left hanging.
            Assert.All(cameras, camera => Assert.Equal(LoginResultEnum.Cancel, camera.LoginResult));
        }

        [Fact]
        public void LoginRun_NoCameras_ReportsOnceWithNoCamera()
        {
            var reported = Run(new ObservableCollection<WPFLantedorCamera>(), new CancellationTokenSource());

            // An empty list gives exactly one callback, whose camera is null.
            Assert.Equal(new WPFLantedorCamera[] { null }, reported);
        }

        [Fact]
        public void GetCameraInfo_FillsMacAndModelFromTheCamera()
        {
            var port = LocalPort.Free();
            using (var server = new CameraServer.CameraServer())
            {
                server.Start(new CameraConfig { Port = port, UserName = "admin", Password = "12345", Serial = "SN-1", Model = "LVN-X1210", Mac = "02-00-00-00-00-01", Title = "Gate" });
                var camera = new WPFLantedorCamera { Ip = "127.0.0.1", Port = port, UserName = "admin", Password = "12345" };

                // HttpHelper is found through TaskHelper's assembly; the public static
                // GetCameraInfo returns a success flag paired with a text.
                var result = (KeyValuePair<bool, string>)typeof(TaskHelper).Assembly.GetType("Plugin.Common.HttpHelper")
                    .GetMethod("GetCameraInfo").Invoke(null, new object[] { camera });

                Assert.True(result.Key);
                Assert.Equal("02-00-00-00-00-01", camera.MacAddress);
                Assert.Equal("LVN-X1210", camera.Model);
                // Unlike the login run, which takes the title, GetCameraInfo names the camera
                // after its model here.
                Assert.Equal("LVN-X1210", camera.CameraName);
            }
        }

        [Fact]
        public void EncryptImageAnalysis_PlainJpegWithoutComment_IsNotEncrypted()
        {
            byte[] jpeg;
            // A blank 64 by 48 bitmap saved as JPEG gives an image without a comment segment.
            using (var bitmap = new Bitmap(64, 48))
            using (var stream = new MemoryStream())
            {
                bitmap.Save(stream, ImageFormat.Jpeg);
                jpeg = stream.ToArray();
            }
            var camera = new WPFLantedorCamera { EncryptImage = true };
            // EncryptImageAnalysis is a non-public static method, hence the NonPublic and Static
            // flags.
            var analysis = typeof(TaskHelper).Assembly.GetType("Plugin.Common.HttpHelper").GetMethod("EncryptImageAnalysis", BindingFlags.NonPublic | BindingFlags.Static);

            analysis.Invoke(null, new object[] { jpeg, camera });
            // The flag set beforehand is cleared when the image carries no mark, so the analysis
            // both sets and clears it.
            Assert.False(camera.EncryptImage);

            // A comment segment with the frame encryption mark (0x26 ... mode 1) is still read.
            var marked = jpeg.Take(2).Concat(new byte[] { 0xFF, 0xFE, 0, 7, 0x26, 0, 0, 0, 1 }).Concat(jpeg.Skip(2)).ToArray();
            analysis.Invoke(null, new object[] { marked, camera });
            Assert.True(camera.EncryptImage);
        }

        [Fact]
        public void SavedCredentials_CreatedOnFirstUse_RoundTripUpdateAndDelete()
        {
            // A fresh folder under the temp path does not exist yet, so this also tests that Open
            // creates the folder.
            var path = Path.Combine(Path.GetTempPath(), "torveza-" + Guid.NewGuid().ToString("N"), "TORVEZA.db");
            var database = new DatabaseManagerInstance(path);

            Assert.Equal(Tuple.Create("", ""), database.GetUserCamera());
            // Even a first read creates the file and the table.
            Assert.True(File.Exists(path));

            // The password holds quotes and SQL text; it must come back unchanged and the table
            // must survive, since the values are bound as parameters.
            database.CreateAndUpdateUserCamera("admin", "p'w\"; DROP TABLE m_user_camera;--");
            Assert.Equal(Tuple.Create("admin", "p'w\"; DROP TABLE m_user_camera;--"), database.GetUserCamera());

            // A second save replaces the first rather than adding a row.
            database.CreateAndUpdateUserCamera("operator", "12345");
            Assert.Equal(Tuple.Create("operator", "12345"), database.GetUserCamera());

            database.DeleteUserCamera();
            Assert.Equal(Tuple.Create("", ""), database.GetUserCamera());
            // Pooled connections keep the file open on Windows.
            Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
            Directory.Delete(Path.GetDirectoryName(path), true);
        }
    }
}
