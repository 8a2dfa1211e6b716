/*
 * Holds static state shared across the plugin, namely option data and detection results, plus
 * constants for thumbnail counts, connection defaults and image format codes.
 */
using Plugin.Model;
using System.Collections.ObjectModel;

namespace Plugin.Common
{
    public static class CommonData
    {
        /// <summary>
        /// オプション项目的情报 
        /// </summary>
        public static OptionItemData OptionItemData{get;set;}
        
        public static ObservableCollection<WPFLantedorCamera> DetectResultData { get;set;}

        /// <summary>
        /// 拥有的缩略图片部分 
        /// </summary>
        public const int ThumbailImageNo = 10000;

        /// <summary>
        /// Number of ThumbnailControl slots that ThumbnailViewControl creates on each of its three
        /// page panels.
        /// </summary>
        public const int StaticThumbailViewItemCount = 20;

        public const string AppVersion = "2.4";
        /// <summary>
        /// IP概要丢失时 
        /// </summary>
        public const string IPDefaultValue = "localhost";

        /// <summary>
        /// Port概要丢失时 
        /// </summary>
        public const string PortDefaultValue = "4590";

        /// <summary>
        /// Image_格式 
        /// </summary>
        public const string ConfigForLantedor_J = "J";
        public const string ConfigForLantedor_P = "P";
        public const string ConfigForLantedor_G = "G";

        /// <summary>
        /// Mutable static that starts as an empty string; any code can assign it.
        /// </summary>
        public static string OutputPutPath = string.Empty;

    }
}
