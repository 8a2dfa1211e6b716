using MahApps.Metro.Controls;

namespace Plugin.Pages.Detect
{
    public partial class DetectResultView : MetroWindow
    {
        public DetectResultView()
        {
            // Loads the XAML: the camera list, the user name and password, the show and save checkboxes and the start button.
            InitializeComponent();

            Plugin.Common.ControlAttachProperty.KeepPasswordInStep(pbPassword, txtPassword);
        }
    }
}
