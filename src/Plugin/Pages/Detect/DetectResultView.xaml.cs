using MahApps.Metro.Controls;

namespace Plugin.Pages.Detect
{
    public partial class DetectResultView : MetroWindow
    {
        public DetectResultView()
        {
            // Loads the XAML: the camera list, the user name and password, the show and save checkboxes and the start button.
            InitializeComponent();

            // PasswordBox.Password cannot be bound, so the box and the view model's Password follow each other here.
            pbPassword.PasswordChanged += (s, e) =>
            {
                if (DataContext is DetectResultViewModel model && model.Password != pbPassword.Password)
                {
                    model.Password = pbPassword.Password;
                }
            };
            DataContextChanged += (s, e) =>
            {
                if (e.NewValue is DetectResultViewModel model)
                {
                    model.PropertyChanged += (sender, args) =>
                    {
                        if (args.PropertyName == "Password" && pbPassword.Password != (model.Password ?? string.Empty))
                        {
                            pbPassword.Password = model.Password ?? string.Empty;
                        }
                    };
                }
            };
        }
    }
}
