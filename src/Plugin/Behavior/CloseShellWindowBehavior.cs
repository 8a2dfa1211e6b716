/*
 * Closes the MetroWindow it is attached to whenever the bound IsCloseMainWindow value changes. A
 * view model can bind a bool flag to this property and close the window by changing the flag,
 * without holding a reference to the window.
 */
using System.Windows;
using Microsoft.Xaml.Behaviors;

using MahApps.Metro.Controls;

namespace Plugin.Behavior
{
    /// <summary>
    /// ウィンドウを閉じるようにするBehavior
    /// </summary>
    public class CloseShellWindowBehavior : Behavior<MetroWindow>
    {
        /// <summary>
        /// 閉じるか否かのフラグを制御する
        /// DependencyProperty
        /// </summary>
        public static readonly DependencyProperty IsCloseMainWindowProperty =
               DependencyProperty.Register("IsCloseMainWindow", typeof(bool), typeof(CloseShellWindowBehavior), new PropertyMetadata(false, IsCloseMainWindowPropertyChangedCallback));

        /// <summary>
        /// IsCloseMainWindowのセット/ゲット
        /// </summary>
        public bool IsCloseMainWindow
        {
            get { return (bool)GetValue(IsCloseMainWindowProperty); }
            set { SetValue(IsCloseMainWindowProperty, value); }
        }
        
        /// <summary>
        ///  PropertyChangedイベントハンドラ
        ///  IsCloseMainWindow プロパティが変更すると呼び出す
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void IsCloseMainWindowPropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The callback runs on any change, false to true or true to false, and never reads the
            // new value, so flipping the flag either way closes the window; setting the same value
            // again raises no change.
            var window = ((CloseShellWindowBehavior)d).AssociatedObject;
            // AssociatedObject is null while the behavior is not attached to a window, so a change
            // made then is ignored.
            if (window != null)
            {
                window.Close();
            }

        }

    }
}
