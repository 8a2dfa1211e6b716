using System.Windows.Media.Imaging;
using System.Windows.Controls;

namespace Plugin.Model
{
    public class CameraSnapshot
    {
        public CameraSnapshotType SnapshotType;
        public BitmapImage BitmapImage;
        public Image Parent;
        /// <summary>
        /// Numbering starts at 1, like No in LantedorCamera.
        /// </summary>
        public int No = 1;
        // Lantedor カメラスクリーンショット更新日時
        public string updateTime = "";
    }
}
