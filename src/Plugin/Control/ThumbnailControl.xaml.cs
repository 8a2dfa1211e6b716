/*
 * Shows one thumbnail as a WPF user control: an image in a border whose height follows the width
 * at 16:9, a title text, an editable time text box and a zoom button. Values arrive through
 * dependency properties, and each one with a static change callback copies the new value onto the
 * named child elements, sometimes also switching their visibility. Mouse presses, double-clicks
 * and zoom-button clicks are passed outward through this control's events, with the control as
 * sender. The time box is read-only by default; a double-click queues focus changes on the
 * dispatcher to make it editable, and losing focus makes it read-only again. Pressing the image
 * walks three parents up, casting them as StackPanel, Grid and FlipView, and sends keyboard focus
 * to that FlipView.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Plugin.Model;


namespace Plugin.Control
{
    /// <summary>
    /// サムネイル表示用UserControl
    /// </summary>
    public partial class ThumbnailControl : System.Windows.Controls.UserControl
    {
        #region デリゲート定義

        /// <summary>
        /// サムネイルクリック時イベント用
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public delegate void ThumbnailClickEventHandler(object sender, MouseButtonEventArgs e);

        /// <summary>
        /// サムネイルダブルクリック時イベント用
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public delegate void ThumbnailDoubleClickEventHandler(object sender, MouseButtonEventArgs e);

        #endregion

        #region サムネイルクリック時イベント用

        /// <summary>
        /// サムネイルクリックイベント
        /// </summary>
        public event ThumbnailClickEventHandler ThumbnailClick;

        /// <summary>
        /// サムネイルダブルクリックイベント
        /// </summary>
        public event ThumbnailDoubleClickEventHandler ThumbnailDoubleClick;

        #endregion

        #region コントロール用Property

        /// <summary>
        /// サムネイルタイトル
        /// </summary>
        public string CtrlTitle
        {
            // Each set runs ChangedCtrlTitle, which writes the value into lbl_Model.Text.
            get { return (string)GetValue(CtrlTitleProperty); }
            set { SetValue(CtrlTitleProperty, value); }
        }

        /// <summary>
        /// サムネイル画像
        /// </summary>
        public Image DispImage
        {
            // Only the Source of this Image is shown: ChangedDispImage copies it into
            // img_Thumbnail when it is a BitmapSource, otherwise the thumbnail stays blank.
            get { return (Image)GetValue(DispImageProperty); }
            set { SetValue(DispImageProperty, value); }
        }

        /// <summary>
        /// サムネイルのID
        /// </summary>
        public int ThumbnailId
        {
            // Defaults to -1 and has no change callback, so setting it changes nothing on screen.
            get { return (int)GetValue(ThumbnailIdProperty); }
            set { SetValue(ThumbnailIdProperty, value); }
        }

        /// <summary>
        /// サムネイル撮影時間
        /// </summary>
        public string DateTime
        {
            // Besides the time text, this value drives visibility: ChangeTime hides both the time
            // box and the zoom button for null or empty, and shows both otherwise.
            get { return (string)GetValue(DateTimeProperty); }
            set { SetValue(DateTimeProperty, value); }
        }

        /// <summary>
        /// サムネイルツールチップ
        /// </summary>
        public string ThumbnailToolTip
        {
            // Each non-null value replaces the image's tooltip with a newly built one; null keeps
            // whatever tooltip was there before.
            get { return (string)GetValue(ThumbnailToolTipProperty); }
            set { SetValue(ThumbnailToolTipProperty, value); }
        }

        /// <summary>
        /// サムネイルフォントサイズ
        /// </summary>
        public double TextFontSize
        {
            // The default is NaN, which ChangeTextFontSize rejects, so the title and time keep
            // their template font size until a positive value is set.
            get { return (double)GetValue(TextFontSizeProperty); }
            set { SetValue(TextFontSizeProperty, value); }
        }

        /// <summary>
        /// サムネイルフォント
        /// </summary>
        public FontFamily TextFontFamily
        {
            // Applied to both the time box and the title; the value is passed on as is, including
            // null.
            get { return (FontFamily)GetValue(TextFontFamilyProperty); }
            set { SetValue(TextFontFamilyProperty, value); }
        }

        /// <summary>
        /// フォントの色
        /// </summary>
        public SolidColorBrush TextFontColor
        {
            // Used as the foreground of both the time box and the title.
            get { return (SolidColorBrush)GetValue(TextFontColorProperty); }
            set { SetValue(TextFontColorProperty, value); }
        }

        /// <summary>
        /// テキストボックスの書き込み制御用
        /// </summary>
        public bool TextBoxIsReadOnly
        {
            // Mapped by ChangeTextBoxIsreadOnly to the inverse of lbl_Time.IsEnabled, so true
            // disables the box and the focus handlers below then return early.
            get { return (bool)GetValue(TextBoxIsReadOnlyProperty); }
            set { SetValue(TextBoxIsReadOnlyProperty, value); }
        }
        #endregion

        /// <summary>
        /// btn_Zoom_Click does nothing at all unless this event has a subscriber, including not
        /// raising ThumbnailClick.
        /// </summary>
        public event ZoomClickEventHandler ZoomClickEvent;
        public event TextboxLostFocusEventHandler TextboxLostFocusEvent;
        public event TextboxGetFocusEventHandler TextboxGetFocusEvent;
        /// <summary>
        /// Not a dependency property: it reads and writes btn_Zoom.Visibility directly, so a later
        /// DateTime change can overwrite what was set here.
        /// </summary>
        public System.Windows.Visibility IsDispZoomButton
        {

            get { return this.btn_Zoom.Visibility; }
            set { this.btn_Zoom.Visibility = value; }
        }

        public delegate void ZoomClickEventHandler(object sender, EventArgs args);
        public delegate void TextboxLostFocusEventHandler(object sender, EventArgs args);
        public delegate void TextboxGetFocusEventHandler(object sender, EventArgs args);

        /// <summary>
        /// アイコンタイプの拡大ボタン表示用Property
        /// </summary>
        public bool IsIconType
        {
            // ChangeIsIconType swaps the zoom button's content between the "single_Setting" and
            // "button_ZoomUp" Viewbox resources.
            get { return (bool)GetValue(IsIconTypeProperty); }
            set { SetValue(IsIconTypeProperty, value); }
        }
        /// <summary>
        /// サムネイルモデルクラス
        /// </summary>
        public ThumbnailModel ThumbnailModelData
        {
            // Held for callers only; no code in this class reads it.
            get { return (ThumbnailModel)GetValue(ThumbnailModelDataProperty); }
            set { SetValue(ThumbnailModelDataProperty, value); }
        }


        #region コントロール用DependencyProperty

        /// <summary>
        /// コントロールタイトル用
        /// </summary>
        public static readonly
            DependencyProperty CtrlTitleProperty =
            DependencyProperty.Register("CtrlTitle", typeof(string), typeof(ThumbnailControl), new PropertyMetadata(null, ChangedCtrlTitle));

        /// <summary>
        /// 表示用プロパティ
        /// </summary>
        public static readonly
            DependencyProperty DispImageProperty =
            DependencyProperty.Register("DispImage", typeof(System.Windows.Controls.Image), typeof(ThumbnailControl), new PropertyMetadata(null, ChangedDispImage));

        /// <summary>
        /// 表示用プロパティ(サムネイルID)
        /// </summary>
        public static readonly
            DependencyProperty ThumbnailIdProperty =
            DependencyProperty.Register("ThumbnailId", typeof(int), typeof(ThumbnailControl), new PropertyMetadata(-1));

        /// <summary>
        /// 表示用プロパティ(撮影時間)
        /// </summary>
        public static readonly
            DependencyProperty DateTimeProperty =
            DependencyProperty.Register("DateTime", typeof(string), typeof(ThumbnailControl), new PropertyMetadata(null, ChangeTime));

        /// <summary>
        /// 表示用プロパティ(ツールチップ)
        /// </summary>
        public static readonly
            DependencyProperty ThumbnailToolTipProperty =
            DependencyProperty.Register("ThumbnailToolTip", typeof(string), typeof(ThumbnailControl), new PropertyMetadata(null, ChangeToolTip));


        /// <summary>
        /// サムネイルフォントサイズ用プロパティ
        /// </summary>
        public static readonly
            DependencyProperty TextFontSizeProperty =
            DependencyProperty.Register("TextFontSize", typeof(double), typeof(ThumbnailControl), new PropertyMetadata(Double.NaN, ChangeTextFontSize));

        /// <summary>
        /// サムネイルフォント用プロパティ
        /// </summary>
        public static readonly
            DependencyProperty TextFontFamilyProperty =
            DependencyProperty.Register("TextFontFamily", typeof(FontFamily), typeof(ThumbnailControl), new PropertyMetadata(default(FontFamily), ChangeTextFontFamily));


        /// <summary>
        /// フォントの色用プロパティ
        /// </summary>
        public static readonly
            DependencyProperty TextFontColorProperty =
            DependencyProperty.Register("TextFontColor", typeof(SolidColorBrush), typeof(ThumbnailControl), new PropertyMetadata(default(SolidColorBrush), ChangeFontColor));


        /// <summary>
        /// TextBox書き込み制御用プロパティ
        /// </summary>
        public static readonly
            DependencyProperty TextBoxIsReadOnlyProperty =
            DependencyProperty.Register("TextBoxIsReadOnly", typeof(bool), typeof(ThumbnailControl), new PropertyMetadata(false, ChangeTextBoxIsreadOnly));


        /// <summary>
        /// アイコンタイプ拡大ボタン表示制御用プロパティ
        /// </summary>

        public static readonly DependencyProperty IsIconTypeProperty =
            DependencyProperty.Register("IsIconType", typeof(bool), typeof(ThumbnailControl), new PropertyMetadata(default(bool), ChangeIsIconType));

        /// <summary>
        /// サムネイルモデルクラス
        /// </summary>
        public static readonly
            DependencyProperty ThumbnailModelDataProperty =
            DependencyProperty.Register("ThumbnailModelData", typeof(ThumbnailModel), typeof(ThumbnailControl), new PropertyMetadata(default(ThumbnailModel)));


        #endregion // コントロール用DependencyProperty

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ThumbnailControl()
        {

            InitializeComponent();

            // The image border is resized on every size change so its height tracks the new width.
            this.SizeChanged += new System.Windows.SizeChangedEventHandler(ThumbnailControl_SizeChanged);
            //クリックイベントハンドラ追加
            this.MouseDown += new MouseButtonEventHandler(Thumbnail_Click);

            //ダブルクリックイベントハンドラ追加
            this.MouseDoubleClick += new MouseButtonEventHandler(Thumbnail_DobleClick);
            // The zoom button starts visible at a fixed 20 by 20 size; it stays so until DateTime
            // changes to null or empty.
            this.IsDispZoomButton = Visibility.Visible;
            this.btn_Zoom.Margin = new Thickness(6, 2, 0, 0);
            this.btn_Zoom.Width = 20;
            this.btn_Zoom.Height = 20;

        }

        #endregion // コンストラクタ

        #region Public メソッド

        /// <summary>
        /// サムネイルクリック時のイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void Thumbnail_Click(object sender, MouseButtonEventArgs e)
        {
            // Any exception thrown by a subscriber is logged and swallowed, so it does not escape
            // into WPF mouse handling.
            try
            {
                if (ThumbnailClick != null)
                {
                    // Subscribers receive this control as sender, not the child element that was
                    // pressed.
                    ThumbnailClick(this, e);

                }
            }
            catch (Exception ex)
            {
                LoggerTool.LoggerTool.Instance.Error(ex.ToString());
            }
        }

        /// <summary>
        /// サムネイルダブルクリック時のイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void Thumbnail_DobleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Same relay as Thumbnail_Click, with subscriber exceptions logged and swallowed.
                if (ThumbnailDoubleClick != null)
                {
                    ThumbnailDoubleClick(this, e);

                }
            }
            catch (Exception ex)
            {
                LoggerTool.LoggerTool.Instance.Error(ex.ToString());
            }
        }
        #endregion // Public メソッド
        #region privateイベント

        /// <summary>
        /// Keeps the image border at a 16:9 ratio to the control's width.
        /// </summary>
        private void ThumbnailControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            var width = e.NewSize.Width;
            // A zero or negative width, as can occur while the control is collapsed, leaves the
            // border height unchanged.
            if (width <= 0)
            {
                return;
            }
            // Example: a width of 320 gives 320 * 9 / 16 = 180 as the border height.
            bor_ImageBorder.Height = width * 9 / 16;
        }

        #endregion
        #region コールバックイベント
        /// <summary>
        /// サムネイルタイトル表示命令発行時コールバック
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void ChangedCtrlTitle(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var ctrl = d as ThumbnailControl;
            if (ctrl == null)
            {
                return;
            }
            // The label is cleared before the type check, so a null title leaves it empty rather
            // than showing the previous title.
            ctrl.lbl_Model.Text = string.Empty;
            var title = e.NewValue as string;
            if (title == null)
            {
                return;
            }
            ctrl.lbl_Model.Text = title;
        }
        /// <summary>
        /// サムネイル画像表示命令発行時のコールバック
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void ChangedDispImage(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var ctrl = d as ThumbnailControl;
            if (ctrl == null)
            {
                return;
            }
            // Cleared first, so a null Image, or one whose Source is not a BitmapSource, leaves
            // the thumbnail empty.
            ctrl.img_Thumbnail.Source = null;
            var image = e.NewValue as Image;
            if (image == null)
            {
                return;
            }
            ctrl.img_Thumbnail.Source = image.Source as BitmapSource;
        }
        /// <summary>
        /// サムネイルの撮影時間表示命令時のコールバック
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void ChangeTime(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var ctrl = d as ThumbnailControl;
            if (ctrl == null)
            {
                return;
            }
            var time = e.NewValue as string;
            // Null and empty are treated alike: the zoom button and time box are hidden and the
            // text is cleared.
            if (System.String.IsNullOrEmpty(time))
            {
                ctrl.btn_Zoom.Visibility = Visibility.Hidden;
                ctrl.lbl_Time.Visibility = Visibility.Hidden;
                ctrl.lbl_Time.Text = string.Empty;
                return;
            }
            ctrl.btn_Zoom.Visibility = Visibility.Visible;
            ctrl.lbl_Time.Visibility = Visibility.Visible;
            ctrl.lbl_Time.Text = time;
        }
        /// <summary>
        /// ツールチップ表示命令時のコールバック
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void ChangeToolTip(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var ctrl = d as ThumbnailControl;
            if (ctrl == null)
            {
                return;
            }
            var toolTipText = e.NewValue as string;
            if (toolTipText == null)
            {
                return;
            }
            // Taken from the image's rendered height at the moment the value changes and truncated
            // to int; if the image has not been laid out yet, ActualHeight is 0 and every offset
            // below is 0.
            var halfHeight = (int)ctrl.img_Thumbnail.ActualHeight / 2;
            var toolTip = new ToolTip();
            toolTip.Placement = System.Windows.Controls.Primitives.PlacementMode.Right;
            // Example: an ActualHeight of 181 gives halfHeight 90, a placement point 90 down the
            // image's edge, and a VerticalOffset of 90 / 5 = 18 by integer division.
            toolTip.PlacementRectangle = new Rect(0, halfHeight, 0, 0);
            toolTip.HorizontalOffset = 10;
            toolTip.VerticalOffset = (halfHeight / 5);
            toolTip.Content = toolTipText;
            ctrl.img_Thumbnail.ToolTip = toolTip;
        }
        /// <summary>
        /// フォントサイズ変更コールバック
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void ChangeTextFontSize(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var ctrl = d as ThumbnailControl;
            if (ctrl == null)
            {
                return;
            }
            var fontSize = (double)e.NewValue;
            // Written as a negated greater-than so NaN is rejected too, along with zero and
            // negative sizes; in those cases the children keep their current size.
            if (!(fontSize > 0))
            {
                return;
            }
            ctrl.lbl_Time.FontSize = fontSize;
            ctrl.lbl_Model.FontSize = fontSize;
        }


        /// <summary>
        /// フォント変更コールバック
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void ChangeTextFontFamily(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var ctrl = d as ThumbnailControl;
            if (ctrl == null)
            {
                return;
            }
            // Cast directly, so a null value reaches both text elements unchanged.
            var fontFamily = (FontFamily)e.NewValue;
            ctrl.lbl_Time.FontFamily = fontFamily;
            ctrl.lbl_Model.FontFamily = fontFamily;
        }
        private void btn_Zoom_Click(object sender, RoutedEventArgs e)
        {
            // When a zoom subscriber exists, ThumbnailClick fires first, with synthetic
            // left-button arguments and a timestamp of 0, and ZoomClickEvent fires after it.
            if (this.ZoomClickEvent != null)
            {
                if (this.ThumbnailClick != null)
                {
                    this.ThumbnailClick(this, new MouseButtonEventArgs(Mouse.PrimaryDevice, 0, MouseButton.Left));
                }
                this.ZoomClickEvent(this, new EventArgs());

            }

        }
        /// <summary>
        /// フォントの色変更コールバック
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void ChangeFontColor(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var ctrl = d as ThumbnailControl;
            if (ctrl == null)
            {
                return;
            }
            // Direct cast; a null brush is passed on to both text elements.
            var brush = (SolidColorBrush)e.NewValue;
            ctrl.lbl_Time.Foreground = brush;
            ctrl.lbl_Model.Foreground = brush;
        }

        /// <summary>
        /// TextBox書込制御コールバック
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void ChangeTextBoxIsreadOnly(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var ctrl = d as ThumbnailControl;
            if (ctrl == null)
            {
                return;
            }
            // IsEnabled is the inverse of the value, so a disabled box cannot take focus and the
            // edit path through double-click does not start.
            ctrl.lbl_Time.IsEnabled = !((bool)e.NewValue);
        }

        private void lbl_Time_LostFocus(object sender, RoutedEventArgs e)
        {
            var ctrl = sender as TextBox;
            if (ctrl == null)
            {
                return;
            }
            // A disabled box does nothing on focus loss and raises no event.
            if (!ctrl.IsEnabled)
            {
                return;
            }
            // Ends any edit begun by a double-click before telling subscribers, who receive the
            // text box as sender.
            ctrl.IsReadOnly = true;
            if (this.TextboxLostFocusEvent != null)
            {
                this.TextboxLostFocusEvent(sender, new EventArgs());
            }
        }

        private void lbl_Time_GotFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                var ctrl = sender as TextBox;
                if (ctrl == null)
                {
                    return;
                }
                if (!ctrl.IsEnabled)
                {
                    return;
                }
                // Every plain focus arrival resets the box to read-only. The refocus queued by a
                // double-click also lands here, at Input priority, after the double-click handler
                // has set IsReadOnly to false; that queued call then starts the edit again.
                ctrl.IsReadOnly = true;

                // The underline is looked up by name in the text box's MaterialDesign template; a
                // template without it yields null and the step is skipped.
                var target = ctrl.Template.FindName("Underline", ctrl) as MaterialDesignThemes.Wpf.Underline;
                if (target != null)
                {
                    target.Visibility = Visibility.Hidden;
                }

                // Focus arriving on the time box counts as a click on the thumbnail, so
                // ThumbnailClick is raised with synthetic left-button arguments.
                if (this.ThumbnailClick != null)
                {
                    this.ThumbnailClick(this, new MouseButtonEventArgs(Mouse.PrimaryDevice, 0, MouseButton.Left));
                }
            }
            catch (Exception ex)
            {
                // Exceptions from the template lookup or from subscribers are logged here instead
                // of propagating.
                LoggerTool.LoggerTool.Instance.Error(ex.ToString());
            }
        }

        private void img_Thumbnail_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Three parent levels are cast in turn to StackPanel, Grid and FlipView, and any
            // different nesting makes one of the casts throw, with no handler here.
            var filpView = (MahApps.Metro.Controls.FlipView)((Grid)(((StackPanel)this.Parent).Parent)).Parent;
            // Focus is moved at Input priority so it happens after the current mouse event has
            // been fully handled.
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                System.Windows.Input.Keyboard.Focus(filpView);
            }), System.Windows.Threading.DispatcherPriority.Input);
        }

        private void lbl_Time_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Two items are queued at the same Input priority and run in order after this handler
            // returns: first focus is cleared, then the box is focused again, which runs
            // lbl_Time_GotFocus once more.
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                System.Windows.Input.Keyboard.ClearFocus();
            }), System.Windows.Threading.DispatcherPriority.Input);
            TextBox ctrl = sender as TextBox;
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                ctrl.Focus();
                System.Windows.Input.Keyboard.Focus(ctrl);
                // GotFocus has just set the box read-only and hidden the underline again, so the
                // edit this double-click asked for is started once more on the new focus.
                ctrl.IsReadOnly = false;
                var underline = ctrl.Template.FindName("Underline", ctrl) as MaterialDesignThemes.Wpf.Underline;
                if (underline != null)
                {
                    underline.Visibility = Visibility.Visible;
                }
            }), System.Windows.Threading.DispatcherPriority.Input);
            if (ctrl == null)
            {
                return;
            }
            // The edit also starts right away: underline shown, box made editable, all text
            // selected, and TextboxGetFocusEvent raised with the text box as sender.
            var target = ctrl.Template.FindName("Underline", ctrl) as MaterialDesignThemes.Wpf.Underline;
            if (target != null)
            {
                target.Visibility = Visibility.Visible;
            }
            ctrl.IsReadOnly = false;
            ctrl.SelectAll();
            if (this.TextboxGetFocusEvent != null)
            {
                this.TextboxGetFocusEvent(sender, new EventArgs());
            }
        }

        #endregion

        /// <summary>
        /// Callback for IsIconType that picks the zoom button's icon; FindResource throws if the
        /// key is not found, and a resource that is not a Viewbox leaves the button empty.
        /// </summary>
        private static void ChangeIsIconType(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var ctrl = d as ThumbnailControl;
            if (ctrl == null)
            {
                return;
            }
            var isIconType = (bool)e.NewValue;
            if (isIconType)
            {
                // True selects the settings-style icon resource.
                ctrl.btn_Zoom.Content = ctrl.FindResource("single_Setting") as Viewbox;
            }
            else
            {
                // False, the default, selects the zoom-up icon resource.
                ctrl.btn_Zoom.Content = ctrl.FindResource("button_ZoomUp") as Viewbox;
            }
        }

     
    }
}
