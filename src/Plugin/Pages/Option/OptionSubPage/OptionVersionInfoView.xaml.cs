/*
 * Code-behind for the version information sub-page; its constructor builds the XAML layout.
 */
using System.Windows.Controls;

namespace Plugin.Pages.Option.OptionSubPage
{
    public partial class OptionVersionInfoView : UserControl
    {
        public OptionVersionInfoView()
        {
            this.InitializeComponent();
        }
    }
}
