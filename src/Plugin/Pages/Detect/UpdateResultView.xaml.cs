/*
 * Code-behind for the update dialog window; it only loads its XAML.
 */
using MahApps.Metro.Controls;

namespace Plugin.Pages.Detect
{
    public partial class UpdateResultView : MetroWindow
    {
        public UpdateResultView()
        {
            InitializeComponent();
        }
    }
}
