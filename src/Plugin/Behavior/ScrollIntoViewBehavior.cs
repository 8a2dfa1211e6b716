/*
 * Treats the bound SelectDeviceId as a row position in a DataGrid, and scrolls that row into view
 * and selects it whenever the value changes. The default of -1 means no row, and any position
 * outside the current rows is ignored.
 */
using System.Windows;
using System.Windows.Controls;
using Microsoft.Xaml.Behaviors;

namespace Plugin.Behavior
{
    /// <summary>
    /// DataGridの選択項目をスクロール表示させるためのBehavior
    /// </summary>
    public class ScrollIntoViewBehavior : Behavior<DataGrid>
    {
        /// <summary>
        /// 選択されたデバイスIDを制御する
        /// DependencyProperty
        /// </summary>
        public static readonly DependencyProperty SelectDeviceIdProperty =
            DependencyProperty.Register("SelectDeviceId", typeof(int), 
            typeof(ScrollIntoViewBehavior), 
            new PropertyMetadata(-1, SelectDeviceIdPropertyChangedCallback));

        /// <summary>
        /// SelectDeviceIdのセット/ゲット
        /// </summary>
        public int SelectDeviceId
        {
            get { return (int)GetValue(SelectDeviceIdProperty); }
            set { SetValue(SelectDeviceIdProperty, value); }
        }
        /// <summary>
        ///  PropertyChangedイベントハンドラ
        ///  SelectDeviceId プロパティが変更すると呼び出す
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void SelectDeviceIdPropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Because this runs only on a value change, setting the same index twice does not
            // scroll back to that row.
            var behavior = (ScrollIntoViewBehavior)d;
            var dataGrid = behavior.AssociatedObject;
            // The value is an index into Items, not matched against any ID field; with 5 rows, 4
            // selects the last row while 5 or -1 does nothing.
            if (dataGrid != null && dataGrid.Items.Count > 0
                && behavior.SelectDeviceId >= 0 && behavior.SelectDeviceId < dataGrid.Items.Count)
            {
                var item = dataGrid.Items[behavior.SelectDeviceId];
                // Scrolling first makes the row visible; UpdateLayout then runs the layout pass at
                // once so the new position and selection are applied before the callback returns.
                dataGrid.ScrollIntoView(item);
                dataGrid.SelectedItem = item;
                dataGrid.UpdateLayout();
            }
        }
    }
}
