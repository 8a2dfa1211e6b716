using MahApps.Metro.Controls;

namespace Plugin.Pages.Detect
{
    public partial class DetectResultView : MetroWindow
    {
        public DetectResultView()
        {
            // Loads the XAML whose checkboxes bind to the view model's wording and save flag.
            InitializeComponent();
        }
    }
}
