using MahApps.Metro.Controls;
using Plugin.Common;
using Plugin.Control;

namespace Plugin.Pages
{
    /// <summary>
    /// ShellView.xaml interactive logic: the main window.
    /// </summary>
    public partial class ShellView : MetroWindow
    {
        /// <summary>
        /// The device grid of the open main window.
        /// </summary>
        public static CustomDataGrid CustomDataGrid;

        /// <summary>
        /// The thumbnail pages of the open main window.
        /// </summary>
        public static ThumbnailViewControl ThumbnailViewControl;

        public ShellView()
        {
            InitializeComponent();
            CustomDataGrid = this.dgDevice;
            ThumbnailViewControl = this.thumbnailView;
            ControlAttachProperty.Mainview = this;
        }
    }
}
