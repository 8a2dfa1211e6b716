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
            // SelectDeviceId is used as the row index into Items, not matched against a device
            // field.
            var Beh = (ScrollIntoViewBehavior)d;
            var obj = Beh.AssociatedObject;
            // The default of -1 and any index outside the row count are ignored, so an empty or
            // shorter grid never throws.
            if (obj != null && obj.Items.Count > 0
                && Beh.SelectDeviceId >= 0 && Beh.SelectDeviceId < obj.Items.Count)
            {
                var item = obj.Items[Beh.SelectDeviceId];
                // Scrolling comes before selection so the row is realized when it becomes
                // selected.
                obj.ScrollIntoView(item);
                obj.SelectedItem = item;
                // The layout is forced so the scrolled position applies before control returns to
                // the caller.
                obj.UpdateLayout();
            }
        }
    }
}
