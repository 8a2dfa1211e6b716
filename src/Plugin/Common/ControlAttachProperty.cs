/*
 * Supplies an attached PlaceHolder string property, defaulting to empty, and a helper that keeps a
 * PasswordBox and a TextBox holding the same text. It also has a static ShellView field that other
 * code can share. The helper wires one handler on each control, so it should be called only once
 * per pair.
 */
using Plugin.Pages;
using System.Windows;
using System.Windows.Controls;

namespace Plugin.Common
{
    public  class ControlAttachProperty
    {
        /// <summary>
        /// Attached, so any element can carry a PlaceHolder value through GetPlaceHolder and
        /// SetPlaceHolder.
        /// </summary>
        public static readonly DependencyProperty PlaceHolderProperty =
                DependencyProperty.RegisterAttached("PlaceHolder", typeof(string), typeof(ControlAttachProperty), new PropertyMetadata(string.Empty));

        public static string GetPlaceHolder(DependencyObject obj)
        {
            return (string)obj.GetValue(PlaceHolderProperty);
        }

        public static void SetPlaceHolder(DependencyObject obj, string value)
        {
            obj.SetValue(PlaceHolderProperty, value);
        }

        /// <summary>
        /// A password box cannot be bound: it and the text box that shows the password (bound to the
        /// view model) follow each other.
        /// </summary>
        public static void KeepPasswordInStep(PasswordBox passwordBox, TextBox textBox)
        {
            passwordBox.PasswordChanged += (s, e) =>
            {
                // Each side writes only when the values differ. Its write raises the other
                // control's change event once, and that handler then finds them equal and stops,
                // so the two do not loop.
                if (textBox.Text != passwordBox.Password)
                {
                    textBox.Text = passwordBox.Password;
                }
            };
            textBox.TextChanged += (s, e) =>
            {
                if (passwordBox.Password != textBox.Text)
                {
                    passwordBox.Password = textBox.Text;
                }
            };
        }

        #region 附加参数
        public static ShellView Mainview;

        #endregion
    }
}
