using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Plugin.Model;
using Stylet;

namespace Plugin.Common
{
    /// <summary>
    /// Camera login run and image refresh, each camera over HTTP through HttpHelper.
    /// </summary>
    public class TaskHelper
    {
        public static TaskHelper Instance { get; } = new TaskHelper();

        /// <summary>
        /// Called once for each camera of a run on the UI thread, also for the cameras left after a cancel;
        /// once with null for a run with no cameras.
        /// </summary>
        public Action<WPFLantedorCamera> CameraLoginAsyncCallback { get; set; }

        /// <summary>
        /// Logs in to every camera of the list, each in its own task; a cancelled camera reports as Cancel.
        /// </summary>
        public void CameraLoginListAsync(ObservableCollection<WPFLantedorCamera> cameras, CancellationTokenSource cancelToken)
        {
            var callback = CameraLoginAsyncCallback;
            var token = cancelToken.Token;
            if (cameras.Count == 0)
            {
                Execute.OnUIThread(() => callback?.Invoke(null));
            }
            foreach (var camera in cameras.ToList())
            {
                Task.Run(() =>
                {
                    if (token.IsCancellationRequested)
                    {
                        camera.LoginResult = LoginResultEnum.Cancel;
                    }
                    else
                    {
                        CameraLogin(camera);
                    }
                    Execute.OnUIThread(() => callback?.Invoke(camera));
                });
            }
        }

        /// <summary>
        /// One camera: data (serial, model, MAC) with the credentials, title, then one image per channel.
        /// </summary>
        private void CameraLogin(WPFLantedorCamera camera)
        {
            camera.LoginResult = LoginResultEnum.Run;
            if (!HttpHelper.GetCameraData(camera).Key)
            {
                camera.LoginResult = LoginResultEnum.NG;
                return;
            }
            HttpHelper.GetCameraTitle(camera);

            // Snapshot index i of a camera with more than one channel is channel i + 1, as the thumbnails number them.
            camera.CameraSnapshotList = null;
            var count = camera.CameraCount <= 1 ? 1 : camera.CameraCount;
            for (int i = 0; i < count; i++)
            {
                HttpHelper.GetCameraImage(camera, camera.CameraCount <= 1 ? 0 : i + 1);
            }
            camera.LoginResult = LoginResultEnum.OK;
        }

        /// <summary>
        /// Refreshes one snapshot for the image preview (no: 0, or the channel number of a multi-channel camera).
        /// </summary>
        public Task UpdateCameraImage(WPFLantedorCamera camera, int no)
        {
            return Task.Run(() => HttpHelper.UpdateCameraImage(camera, no));
        }
    }
}
