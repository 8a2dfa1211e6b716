/*
 * Two enums, in separate namespaces, for camera channel numbers and snapshot image kinds.
 */
using System.Security;

namespace TORVEZA.Common
{
    /// <summary>
    /// カメラのチャンネルNo
    /// </summary>
    public enum CameraChannelNoT
    {
        /// <summary>
        /// NoChannel is 0 and No1 to No4 are 1 to 4; Quad and Panorama are set to 11 and 12.
        /// </summary>
        NoChannel, No1, No2, No3, No4, Quad = 11, Panorama = 12,
    }
}

namespace Plugin.Model
{
    /// <summary>
    /// カメラスナップショット画像の種類
    /// </summary>
    public enum CameraSnapshotType
    {
        Normal, NoImage, Encrypt
    }
}
