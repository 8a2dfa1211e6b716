using Plugin.Pages;
using System.Windows;

namespace Plugin.Common
{
    public  class ControlAttachProperty
    {
        /// <summary>
        /// Attached string with an empty default, for placeholder text on any element.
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

        #region 附加参数
        /// <summary>
        /// Static reference shared across the whole process; it is null until it is assigned.
        /// </summary>
        public static ShellView Mainview;

        #endregion
    }
}
