// Stand-in for MahApps.Metro (not served by the package registry here): MetroWindow, a plain
// Window, and FlipView, a Selector that shows its selected item with buttons to the previous
// and next one, wrapping at both ends.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://metro.mahapps.com/winfx/xaml/controls", "MahApps.Metro.Controls")]

namespace MahApps.Metro.Controls
{
    public class MetroWindow : Window
    {
        public static readonly DependencyProperty ShowCloseButtonProperty = DependencyProperty.Register(
            nameof(ShowCloseButton), typeof(bool), typeof(MetroWindow), new PropertyMetadata(true));

        public bool ShowCloseButton
        {
            get => (bool)GetValue(ShowCloseButtonProperty);
            set => SetValue(ShowCloseButtonProperty, value);
        }
    }

    public class FlipView : Selector
    {
        private readonly ContentPresenter presenter = new ContentPresenter();

        public FlipView()
        {
            var previous = new Button { Content = "<", HorizontalAlignment = HorizontalAlignment.Left, VerticalAlignment = VerticalAlignment.Center };
            var next = new Button { Content = ">", HorizontalAlignment = HorizontalAlignment.Right, VerticalAlignment = VerticalAlignment.Center };
            previous.Click += (s, e) => Flip(-1);
            next.Click += (s, e) => Flip(1);
            var grid = new Grid();
            grid.Children.Add(presenter);
            grid.Children.Add(previous);
            grid.Children.Add(next);
            var factory = new FrameworkElementFactory(typeof(ContentPresenter));
            factory.SetValue(ContentPresenter.ContentProperty, grid);
            Template = new ControlTemplate(typeof(FlipView)) { VisualTree = factory };
            Loaded += (s, e) =>
            {
                if (SelectedIndex < 0 && Items.Count > 0)
                {
                    SelectedIndex = 0;
                }
            };
        }

        private void Flip(int step)
        {
            if (Items.Count > 0)
            {
                SelectedIndex = (SelectedIndex + step + Items.Count) % Items.Count;
            }
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            presenter.Content = SelectedItem;
            base.OnSelectionChanged(e);
        }
    }
}

namespace MahApps.Metro.Controls.Dialogs
{
    /// <summary>The program only imports this namespace; it uses none of its dialogs.</summary>
    internal static class DialogNamespace
    {
    }
}
