/*
 * Code-behind for the progress window, which only loads its XAML layout.
 */
using MahApps.Metro.Controls;

namespace Plugin.Progress
{
    /// <summary>
    /// ProgressWindowView.xaml interactive logic
    /// </summary>
    public partial class ProgressWindowView : MetroWindow
    {
        public ProgressWindowView()
        {
            InitializeComponent();
        }
    }
}
