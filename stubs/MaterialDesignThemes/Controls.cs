// Stand-in for MaterialDesignThemes.Wpf (not served by the package registry here): Card, a
// ContentControl with a border, and Underline, the line a text box shows while it is edited.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://materialdesigninxaml.net/winfx/xaml/themes", "MaterialDesignThemes.Wpf")]

namespace MaterialDesignThemes.Wpf
{
    public class Card : ContentControl
    {
    }

    public class Underline : Control
    {
    }
}
