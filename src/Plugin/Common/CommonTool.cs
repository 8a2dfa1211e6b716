/*
 * Converts a System.Drawing image into a WPF ImageSource by re-encoding it as BMP in memory.
 */
using System.Drawing;
using System.Windows.Media;
using System.Windows.Media.Imaging;


namespace Plugin.Common
{
    public static class CommonTool
    {
        public static ImageSource ConvertDrawingImage2MediaImageSource(System.Drawing.Image image)
        {
            using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
            {
                BitmapImage bit = new BitmapImage();
                bit.BeginInit();
                // Save leaves the stream at its end, so it is rewound. OnLoad makes EndInit read
                // every pixel while the stream is open, so the bitmap outlives the using block.
                image.Save(ms, System.Drawing.Imaging.ImageFormat.Bmp);
                ms.Seek(0, System.IO.SeekOrigin.Begin);
                bit.CacheOption = BitmapCacheOption.OnLoad;
                bit.StreamSource = ms;
                bit.EndInit();
                return bit;
            }
        
        }

    }
}
