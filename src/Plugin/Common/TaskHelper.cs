using System;
using System.Collections.ObjectModel;
using System.Threading;
using System.Threading.Tasks;
using Plugin.Model;

namespace Plugin.Common
{
    public class TaskHelper
    {
        public static TaskHelper Instance { get; } = new TaskHelper();

        public Action<WPFLantedorCamera> CameraLoginAsyncCallback { get; set; }

        public void CameraLoginListAsync(ObservableCollection<WPFLantedorCamera> cameras, CancellationTokenSource cancelToken) => throw new NotImplementedException();

        public Task UpdateCameraImage(WPFLantedorCamera camera, int no) => throw new NotImplementedException();
    }
}
