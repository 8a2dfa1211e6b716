/*
 * Code-behind for the options MetroWindow; its constructor builds the XAML-defined layout.
 */
using MahApps.Metro.Controls;

namespace Plugin.Pages.Option
{
    public partial class OptionMainView : MetroWindow
    {
        public OptionMainView()
        {
            this.InitializeComponent();
        }
    }
}
