/*
 * Code-behind for a Metro-styled message box window; it loads the XAML and keeps the window above
 * other windows once constructed.
 */
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using System.Windows;

namespace Plugin.Control
{
    /// <summary>
    /// MessageBoxView.xaml 的交互逻辑
    /// </summary>
    public partial class CustomMessageBoxView : MetroWindow
    {
        public CustomMessageBoxView()
        {
            InitializeComponent();
            Topmost = true;
        }
    }
}
