/*
 * Code-behind for the image preview window, a MetroWindow whose constructor only loads its XAML
 * content.
 */
using System.Windows;
using System.Windows.Controls;
using Plugin.Common;
using Plugin.Message;
using Plugin.Model;
using MahApps.Metro.Controls;

namespace Plugin.Pages.ImagePreview
{
    /// <summary>
    /// ImagePreviewView.xaml interactive logic
    /// </summary>
    public partial class ImagePreviewView: MetroWindow
    {
        #region constructor
        public ImagePreviewView()
        {
            // Builds the controls declared in the XAML; named elements exist only after this call.
            InitializeComponent();
        }
        #endregion
    }
}
