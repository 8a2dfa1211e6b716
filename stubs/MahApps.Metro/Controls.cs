// Stand-in for MahApps.Metro (not served by the package registry here): MetroWindow, a Window
// that can hide its close box, and FlipView, a Selector that shows its selected item with buttons to the previous
// and next one, wrapping at both ends.
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Interop;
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

        /// <summary>Without the close button the title bar has no system menu and so no close box.</summary>
        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);
            if (!ShowCloseButton)
            {
                var handle = new WindowInteropHelper(this).Handle;
                SetWindowLong(handle, GwlStyle, GetWindowLong(handle, GwlStyle) & ~WsSysMenu);
            }
        }

        private const int GwlStyle = -16;
        private const int WsSysMenu = 0x80000;

        [DllImport("user32.dll")]
        private static extern int GetWindowLong(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll")]
        private static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);
    }

    public class FlipView : Selector
    {
        public FlipView()
        {
            var presenter = new FrameworkElementFactory(typeof(ContentPresenter));
            presenter.SetBinding(ContentPresenter.ContentProperty, new Binding(nameof(SelectedItem)) { RelativeSource = RelativeSource.TemplatedParent });
            var grid = new FrameworkElementFactory(typeof(Grid));
            grid.AppendChild(presenter);
            grid.AppendChild(FlipButton("<", HorizontalAlignment.Left, -1));
            grid.AppendChild(FlipButton(">", HorizontalAlignment.Right, 1));
            Template = new ControlTemplate(typeof(FlipView)) { VisualTree = grid };
            Loaded += (s, e) =>
            {
                if (SelectedIndex < 0 && Items.Count > 0)
                {
                    SelectedIndex = 0;
                }
            };
        }

        private FrameworkElementFactory FlipButton(string content, HorizontalAlignment alignment, int step)
        {
            var button = new FrameworkElementFactory(typeof(Button));
            button.SetValue(ContentControl.ContentProperty, content);
            button.SetValue(HorizontalAlignmentProperty, alignment);
            button.SetValue(VerticalAlignmentProperty, VerticalAlignment.Center);
            button.AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler((s, e) => Flip(step)));
            return button;
        }

        private void Flip(int step)
        {
            if (Items.Count > 0)
            {
                SelectedIndex = (SelectedIndex + step + Items.Count) % Items.Count;
            }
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
