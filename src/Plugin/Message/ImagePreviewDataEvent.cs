/*
 * Message payload pairing a camera, a number and a thumbnail control for preview.
 */
using Plugin.Control;
using Plugin.Model;

namespace Plugin.Message
{
    public class ImagePreviewDataEvent
    {
        public WPFLantedorCamera Camera { get; set; }
        public int No { get; set; }
        public ThumbnailControl ThumbnailControl { get; set; }
    }
}
