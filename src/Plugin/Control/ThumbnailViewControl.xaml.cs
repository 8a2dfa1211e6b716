/*
 * Shows thumbnails over a ShellViewModel data context. Three page panels each hold a fixed set of
 * ThumbnailControl slots, and only the panel at flp_Thumbnail's selected index is refilled and
 * framed. SetThumbnailMessage fills slots from PageThumblDataList after FlipPageUpdate has moved
 * PageStartIndex, and slots past the end of that list are hidden with id -1. A click makes its id
 * the only entry in SelectThumnailIDList and redraws the selection border, while double-click and
 * zoom both start the view model's zoom command. Bound dependency properties let the view model
 * trigger a page reload, a fore color change, and select-all or clear of check boxes; each
 * callback runs on any change of value.
 */
using MahApps.Metro.Controls;
using Plugin.Common;
using Plugin.LoggerTool;
using Plugin.Model;
using Plugin.Pages;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Plugin.Control
{
    /// <summary>
    /// ThumbnailViewControl.xaml 的交互逻辑
    /// </summary>
    public partial class ThumbnailViewControl
    {

        /// <summary>
        /// Bound one-way in the constructor to the view model's ScrollChangeEventFlg. The value
        /// itself is never read: any change runs ThumbnailScrollChanged.
        /// </summary>
        public static readonly DependencyProperty ScrollBindSettingProperty =
            DependencyProperty.Register("ThumbnailScrollBindSetting",
                typeof(bool), typeof(ThumbnailViewControl),
                new PropertyMetadata(false, ThumbnailScrollChanged));

        /// <summary>
        /// Bound one-way to IsColorChange; any change reapplies the ForeColorBase brush to every
        /// slot in CtrlColorChanged.
        /// </summary>
        public static readonly DependencyProperty ColorChangedProperty =
           DependencyProperty.Register("ColorChanged",
               typeof(bool), typeof(ThumbnailViewControl),
               new PropertyMetadata(false, CtrlColorChanged));
        /// <summary>
        /// 选择CheckBox绑定事件 
        /// </summary>
        public static readonly DependencyProperty AllSelectedCheckBoxProperty =
           DependencyProperty.Register("AllSelectedCheckBox",
               typeof(bool), typeof(ThumbnailViewControl),
               new PropertyMetadata(false, AllSelectedCheckBoxCallBack));

        /// <summary>
        /// 清空CheckBox绑定事件 
        /// </summary>
        public static readonly DependencyProperty ClearSelectedCheckBoxProperty =
           DependencyProperty.Register("ClearSelectedCheckBox",
               typeof(bool), typeof(ThumbnailViewControl),
               new PropertyMetadata(false, ClearSelectedCheckBoxCallBack));


        private int lastGetFocuseId = 0;

        #region 附加参数
        /// <summary>
        /// Static, so every instance shares it: the model No of the last slot that got the
        /// selection border.
        /// </summary>
        public static int SelectThumbnailControlNo = 0;

        public bool ThumbnailScrollBindSetting
        {
            get { return (bool)GetValue(ScrollBindSettingProperty); }
            set { SetValue(ScrollBindSettingProperty, value); }
        }
        /// <summary>
        /// 色彩变更绑定事件 
        /// </summary>
        public bool ColorChanged
        {
            get { return (bool)GetValue(ColorChangedProperty); }
            set { SetValue(ColorChangedProperty, value); }
        }
        /// <summary>
        /// 选择CheckBox绑定事件 
        /// </summary>
        public bool AllSelectedCheckBox
        {
            get { return (bool)GetValue(AllSelectedCheckBoxProperty); }
            set { SetValue(AllSelectedCheckBoxProperty, value); }
        }

        /// <summary>
        /// Runs on any change of AllSelectedCheckBox, true or false. The new value is ignored, and
        /// the check boxes are set up with isClear false.
        /// </summary>
        private static void AllSelectedCheckBoxCallBack(DependencyObject d,DependencyPropertyChangedEventArgs e)
        {
            ThumbnailViewControl view = d as ThumbnailViewControl;
            if (view != null)
            {
                view.InitSelectCheckedStatus(false);
            }
        }

        /// <summary>
        /// 清空CheckBox绑定事件 
        /// </summary>
        public bool ClearSelectedCheckBox
        {
            get { return (bool)GetValue(ClearSelectedCheckBoxProperty); }
            set { SetValue(ClearSelectedCheckBoxProperty, value); }
        }

        /// <summary>
        /// Runs on any change of ClearSelectedCheckBox, whatever the new value, and passes isClear
        /// true.
        /// </summary>
        private static void ClearSelectedCheckBoxCallBack(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ThumbnailViewControl view = d as ThumbnailViewControl;
            if (view != null)
            {
                view.InitSelectCheckedStatus(true);
            }
        }

        /// <summary>
        /// Static like SelectThumbnailControlNo. It keeps the last bordered slot and stays
        /// unchanged when a later redraw finds no match.
        /// </summary>
        public static ThumbnailControl SelectThumbnailControl;

        /// <summary>
        /// Model No of the clicked slot. SelectThumbnailFrame borders only a listed slot whose
        /// model No equals it, and ThumbnailScrollChanged resets it to 1 or 0 from IsMulti.
        /// </summary>
        public int _selectedNo;

        /// <summary>
        /// Passed by ref to FlipPageUpdate, which can move it; InitViewEvent resets it to 0.
        /// </summary>
        public int PageStartIndex;

        /// <summary>
        /// Page index seen last, which flp_Thumbnail_SelectionChanged compares with the new index
        /// to pick the flip direction.
        /// </summary>
        public int SelectPageIndex;
        #endregion 附加参数

        public ThumbnailViewControl()
        {
            this.InitializeComponent();
            try
            {
                // Tag holds the slot's position within its page, 0 to
                // StaticThumbailViewItemCount-1. The same handlers are wired on all three pages,
                // so a slot behaves alike on whichever page it sits.
                for (int i = 0; i < Common.CommonData.StaticThumbailViewItemCount; i++)
                {
                    ThumbnailControl tbc = new ThumbnailControl();
                    tbc.Width = 238;
                    tbc.Margin = new Thickness(0, 0, 3, 0);
                    stk_Thumbnail_Page1.Children.Add(tbc);
                    tbc.Tag = i;
                    tbc.ThumbnailDoubleClick += thumbnail_ZoomClickEvent;
                    tbc.ZoomClickEvent += thumbnail_ZoomClickEvent;
                    tbc.TextboxLostFocusEvent += thumbnail_TextboxLostFocusEvent;
                    tbc.TextboxGetFocusEvent += thumbnail_TextboxGetFocusEvent;
                    tbc.ThumbnailClick += stk_Thumbnail_MouseDown;
                }

                // The binding has no Source, so the path resolves against this control's
                // DataContext and starts working once a ShellViewModel is set.
                SetBindControl(this, ScrollBindSettingProperty, "ScrollChangeEventFlg", BindingMode.OneWay);

                //第2ページ目绑定
                for (int i = 0; i < Plugin.Common.CommonData.StaticThumbailViewItemCount; i++)
                {
                    ThumbnailControl tbc = new ThumbnailControl();
                    tbc.Width = 238;
                    tbc.Margin = new Thickness(0, 0, 3, 0);
                    this.stk_Thumbnail_Page2.Children.Add(tbc);
                    tbc.Tag = i;
                    tbc.ThumbnailClick += stk_Thumbnail_MouseDown;
                    tbc.ThumbnailDoubleClick += thumbnail_ZoomClickEvent;
                    tbc.ZoomClickEvent += thumbnail_ZoomClickEvent;
                    tbc.TextboxLostFocusEvent += thumbnail_TextboxLostFocusEvent;
                    tbc.TextboxGetFocusEvent += thumbnail_TextboxGetFocusEvent;
                }

                //第3ページ目绑定
                for (int i = 0; i < Plugin.Common.CommonData.StaticThumbailViewItemCount; i++)
                {
                    ThumbnailControl tbc = new ThumbnailControl();
                    tbc.Width = 238;
                    tbc.Margin = new Thickness(0, 0, 3, 0);
                    this.stk_Thumbnail_Page3.Children.Add(tbc);
                    tbc.Tag = i;
                    tbc.ThumbnailClick += stk_Thumbnail_MouseDown;
                    tbc.ThumbnailDoubleClick += thumbnail_ZoomClickEvent;
                    tbc.ZoomClickEvent += thumbnail_ZoomClickEvent;
                    tbc.TextboxLostFocusEvent += thumbnail_TextboxLostFocusEvent;
                    tbc.TextboxGetFocusEvent += thumbnail_TextboxGetFocusEvent;
                }


                // Does nothing while DataContext is still null; UserControl_SizeChanged and
                // ThumbnailScrollChanged call it again later.
                GetDrawImageNum();

                // Read before subscribing, so the first SelectionChanged compares against the page
                // shown at start.
                this.SelectPageIndex = this.flp_Thumbnail.SelectedIndex;
                this.flp_Thumbnail.SelectionChanged += flp_Thumbnail_SelectionChanged;
                SetBindControl(this, ColorChangedProperty, "IsColorChange", BindingMode.OneWay);
            }
            catch (Exception ee)
            {
                // A failure is only logged, so the control can be left with fewer slots or without
                // its bindings.
                LoggerTool.LoggerTool.Instance.Error(ee.ToString());
            }
        }

        #region 受信点击缩略图片时处理数据处理 
        /// <summary>
        /// 点击缩略图片时处理 
        /// </summary>
        /// <param name="sender">事件源</param>
        /// <param name="e">事件状态</param>
        private void stk_Thumbnail_MouseDown(object sender, MouseButtonEventArgs e)
        {

            try
            {
                // Each slot raises this event with itself as sender. A slot without model data
                // holds no item and is ignored.
                ThumbnailControl WThumbnail = (ThumbnailControl)sender;
                if (WThumbnail.ThumbnailModelData == null)
                {
                    return;
                }

                if (e.Timestamp == 0)
                {
                    lastGetFocuseId = WThumbnail.ThumbnailId;
                }

                int Thumbnail_id = WThumbnail.ThumbnailId;

                _selectedNo = WThumbnail.ThumbnailModelData.No;

                // Read-only thumbnails keep _selectedNo updated but do not change the selection list
                // or the frame.
                if (WThumbnail.TextBoxIsReadOnly) return;

                // If DataContext is of another type this cast throws, and the catch logs it.
                ShellViewModel vm = (ShellViewModel)DataContext;
                if (vm != null)
                {

                    vm.SelectThumbnailID = Thumbnail_id;
                    // A click replaces any multi-selection: afterwards the list holds just this
                    // id.
                    vm.SelectThumnailIDList.Clear();

                    vm.SelectThumnailIDList.Add(Thumbnail_id);

                    // The list is updated before the frame is redrawn because SelectThumbnailFrame
                    // reads it; DataGridScroll then gets the same id.
                    vm.SetBtnCtrlByThumb();
                    SelectThumbnailFrame();
                    vm.DataGridScroll(Thumbnail_id);
                }
            }
            catch (Exception err)
            {
                LoggerTool.LoggerTool.Instance.Error(err.ToString());
            }
        }

        /// <summary>
        /// Draws the selection border only on the page now shown; a slot is marked when its id is
        /// in the selection list and its model No equals _selectedNo, and every other slot's border is
        /// cleared.
        /// </summary>
        private void SelectThumbnailFrame()
        {

            try
            {
                // Page1's count drives the loop for all three pages, which the constructor fills
                // with the same number of slots. A selected index of 2 or more picks Page3.
                for (int i = 0; i < this.stk_Thumbnail_Page1.Children.Count; i++)
                {
                    ThumbnailControl Wtbc = null;
                    if (this.flp_Thumbnail.SelectedIndex == 0)
                        Wtbc = (ThumbnailControl)this.stk_Thumbnail_Page1.Children[i];
                    else if (this.flp_Thumbnail.SelectedIndex == 1)
                        Wtbc = (ThumbnailControl)this.stk_Thumbnail_Page2.Children[i];
                    else
                        Wtbc = (ThumbnailControl)this.stk_Thumbnail_Page3.Children[i];

                    ShellViewModel vm = (ShellViewModel)DataContext;
                    if (vm != null)
                    {
                        // SetThumbnailMessage gives hidden slots id -1, so the id check keeps them
                        // unframed.
                        if (vm.SelectThumnailIDList.Contains(Wtbc.ThumbnailId) && Wtbc.ThumbnailId >= 0)
                        {
                            // Example: with _selectedNo 0, a listed slot whose model No is 1 loses
                            // its border.
                            if (Wtbc.ThumbnailModelData.No == _selectedNo)
                            {
                                Wtbc.BorderBrush = (SolidColorBrush)Application.Current.FindResource("SelectThumbnailLine");
                                Wtbc.BorderThickness = new Thickness(2);
                                // These are static fields, so the chosen slot is visible to every
                                // ThumbnailViewControl.
                                SelectThumbnailControl = Wtbc;
                                SelectThumbnailControlNo = Wtbc.ThumbnailModelData.No;
                            }
                            else
                            {
                                // 一除去选择边框 
                                Wtbc.BorderBrush = new SolidColorBrush(Colors.Transparent);
                                Wtbc.BorderThickness = new Thickness(0);
                            }
                        }
                        else
                        {
                            // 一除去选择边框 
                            Wtbc.BorderBrush = new SolidColorBrush(Colors.Transparent);
                            Wtbc.BorderThickness = new Thickness(0);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerTool.LoggerTool.Instance.Error(ex.ToString());
            }
        }
        
        /// <summary>
        /// Resets PageStartIndex to 0 and fills the page 1 slots from whatever PageThumblDataList
        /// already holds. It does not call FlipPageUpdate, and it fills Page1 even when another
        /// page is shown.
        /// </summary>
        public void InitViewEvent()
        {
            ShellViewModel vm = (ShellViewModel)DataContext;
            if (vm != null)
            {
                PageStartIndex = 0;
                for (int i = 0; i < this.stk_Thumbnail_Page1.Children.Count; i++)
                {
                    SetThumbnailMessage((ThumbnailControl)this.stk_Thumbnail_Page1.Children[i], vm, i);
                }

            }
        }

        #endregion

        /// <summary>
        /// 同步能力切换
        /// </summary>
         private static void ThumbnailScrollChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
         {
             try
             {
                ThumbnailViewControl ctrl = (ThumbnailViewControl)obj;
                ShellViewModel vm = (ShellViewModel)ctrl.DataContext;
                if (vm != null)
                {
                    // The page width in thumbnails, now that the shown page has been laid out.
                    ctrl.GetDrawImageNum();

                    // Example: with DrawImageNum 4 and 10 items, the start comes from
                    // StartDispThumblDataIndex; with 3 items the previous PageStartIndex is kept.
                    if (vm.DrawImageNum <= vm.DispThumblDataList.Count)
                    {
                        ctrl.PageStartIndex = vm.StartDispThumblDataIndex;
                    }
                    // Passes true as the direction and false as the last argument, where the page
                    // flip handler passes the computed direction and true.
                    vm.FlipPageUpdate(true, ref ctrl.PageStartIndex, false);              

                    for (int i = 0; i < ctrl.stk_Thumbnail_Page1.Children.Count; i++)
                    {
                        ThumbnailControl Wtbc = null;
                        if (ctrl.flp_Thumbnail.SelectedIndex == 0)
                            Wtbc = (ThumbnailControl)ctrl.stk_Thumbnail_Page1.Children[i];
                        else if (ctrl.flp_Thumbnail.SelectedIndex == 1)
                            Wtbc = (ThumbnailControl)ctrl.stk_Thumbnail_Page2.Children[i];
                        else
                            Wtbc = (ThumbnailControl)ctrl.stk_Thumbnail_Page3.Children[i];

                        SetThumbnailMessage(Wtbc, vm, i);

                        // Only the slot holding SelectThumbnailID can be framed; every other slot
                        // on the shown page loses its border.
                        if (Wtbc.ThumbnailId == vm.SelectThumbnailID && Wtbc.ThumbnailId >= 0)
                        {
                            // _selectedNo is reset from the slot's model: 1 when IsMulti is true,
                            // otherwise 0. Example: an IsMulti model with No 1 is framed, and an
                            // IsMulti model with No 0 is not.
                            if (Wtbc.ThumbnailModelData.IsMulti)
                            {
                                ctrl._selectedNo = 1;
                            }
                            else if (!Wtbc.ThumbnailModelData.IsMulti)
                            {
                                ctrl._selectedNo = 0;
                            }

                            if (Wtbc.ThumbnailModelData.No == ctrl._selectedNo)
                            {
                                Wtbc.BorderBrush = (SolidColorBrush)Application.Current.FindResource("SelectThumbnailLine");
                                Wtbc.BorderThickness = new Thickness(2);
                                SelectThumbnailControl = Wtbc;
                                SelectThumbnailControlNo = Wtbc.ThumbnailModelData.No;
                            }
                            else
                            {
                                // 一除去选择边框 
                                Wtbc.BorderBrush = new SolidColorBrush(Colors.Transparent);
                                Wtbc.BorderThickness = new Thickness(0);
                            }
                        }
                        else
                        {
                            // 一除去选择边框 
                            Wtbc.BorderBrush = new SolidColorBrush(Colors.Transparent);
                            Wtbc.BorderThickness = new Thickness(0);
                        }
                    }
                }
             }
             catch (Exception ex)
             {
                LoggerTool.LoggerTool.Instance.Error(ex.ToString());
             }
         }

        /// <summary>
        /// 改变页面处理事件
        /// </summary>
        private  void flp_Thumbnail_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ShellViewModel vm = (ShellViewModel)DataContext;
            if (vm == null)
            {
                return;
            }
            try
            {

                Boolean isPlusPage = true;
                // A step of one page up or down sets the direction directly. A jump of two is read
                // the other way round: 2 to 0 counts as forward (true) and 0 to 2 as backward
                // (false).
                if (SelectPageIndex + 1 == this.flp_Thumbnail.SelectedIndex)
                {
                    isPlusPage = true;
                }
                else if (SelectPageIndex - 1 == this.flp_Thumbnail.SelectedIndex)
                {
                    isPlusPage = false;
                }
                else
                {
                    if (SelectPageIndex < this.flp_Thumbnail.SelectedIndex)
                    {
                        isPlusPage = false;
                    }
                    else
                    {
                        isPlusPage = true;
                    }
                }

                // Stored before FlipPageUpdate and the refill, so the slot loop below works on the
                // newly shown page.
                SelectPageIndex = this.flp_Thumbnail.SelectedIndex;

                // FlipPageUpdate gets the direction and can move PageStartIndex through ref. The
                // new page's slots are then refilled from PageThumblDataList.
                vm.FlipPageUpdate(isPlusPage, ref PageStartIndex, true);
                for (int i = 0; i < this.stk_Thumbnail_Page1.Children.Count; i++)
                {
                    ThumbnailControl Wtbc = null;
                    if (SelectPageIndex == 0)
                        Wtbc = (ThumbnailControl)this.stk_Thumbnail_Page1.Children[i];
                    else if (SelectPageIndex == 1)
                        Wtbc = (ThumbnailControl)this.stk_Thumbnail_Page2.Children[i];
                    else
                        Wtbc = (ThumbnailControl)this.stk_Thumbnail_Page3.Children[i];
                    SetThumbnailMessage(Wtbc, vm, i);
                }

                // Redrawn after the refill, because the slots on the new page now hold different
                // ids.
                SelectThumbnailFrame();
            }
            catch (Exception ex)
            {
                LoggerTool.LoggerTool.Instance.Error(ex.ToString());
            }
        }

        /// <summary>
        /// 放大缩略图片时处理受信
        /// </summary>
        private void thumbnail_ZoomClickEvent(object sender, EventArgs args)
        {
            try
            {
                // Both ThumbnailDoubleClick and ZoomClickEvent arrive here. A sender that is not a
                // ThumbnailControl, or a hidden slot with id -1, is ignored.
                ThumbnailControl control = sender as ThumbnailControl;

                if (control == null || control.ThumbnailId < 0)
                {
                    return;
                }

                int thumbnail_id = control.ThumbnailId;
                ShellViewModel vm = (ShellViewModel)DataContext;
                if (vm != null)
                {
                    // ZoomSelectId is assigned before ImageZoomCommandProcess runs with the slot
                    // itself.
                    vm.ZoomSelectId = thumbnail_id;
                    vm.ImageZoomCommandProcess(control);
                }
            }
            catch (Exception ee)
            {
                LoggerTool.LoggerTool.Instance.Error(ee.ToString());
            }
        }


        private void thumbnail_TextboxLostFocusEvent(object sender, EventArgs args)
        {
            try
            {
                ShellViewModel vm = (ShellViewModel)DataContext;
            }
            catch(Exception ex)
            {
                LoggerTool.LoggerTool.Instance.Error(ex.ToString());
            }
        }

        private void thumbnail_TextboxGetFocusEvent(object sender, EventArgs args)
        {

        }

        /// <summary>
        /// Sets vm.DrawImageNum to how many slots fit across flp_Thumbnail, using the measured
        /// width of the first page 1 slot. A 0/0 ratio before layout gives NaN and leaves the old
        /// value in place.
        /// </summary>
        private void GetDrawImageNum()
        {
            try
            {
                ShellViewModel vm = (ShellViewModel)DataContext;
                if (vm != null)
                {
                    double fitCount = 0;
                    if (this.stk_Thumbnail_Page1.Children.Count > 0)
                    {
                        double canNum = this.flp_Thumbnail.ActualWidth/ this.stk_Thumbnail_Page1.Children[0].DesiredSize.Width;
                        if (double.IsNaN(canNum)) return;
                        // Example: an ActualWidth of 1000 over a measured 241 (Width 238 plus the
                        // 3 right margin) gives 4.149. Floor gives 4, minus 0.9 gives 3.1, plus 1
                        // gives 4.1, stored as 4. A ratio of 0.5 ends at 0.1, stored as 0.
                        fitCount = Math.Floor(canNum);
                        fitCount -= 0.9;
                        if (fitCount <= canNum) fitCount++;
                        if (fitCount > 0)
                        {
                            vm.DrawImageNum = (int)fitCount;
                        }
                        else
                        {
                            vm.DrawImageNum = 0;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerTool.LoggerTool.Instance.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Recomputes DrawImageNum on each size change; GetDrawImageNum already catches and logs
        /// its own errors.
        /// </summary>
        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            try
            {
                GetDrawImageNum(); 
            }
            catch (Exception ee)
            {
                LoggerTool.LoggerTool.Instance.Error(ee.ToString());
            }
        }

        private static void CtrlColorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            try
            {

                ThumbnailViewControl ctrl = d as ThumbnailViewControl;
                if (ctrl != null)
                {
                    // FindResource throws when ForeColorBase is missing; the catch logs it and no
                    // slot changes.
                    SolidColorBrush foreColor = (SolidColorBrush)Application.Current.FindResource("ForeColorBase");
                    if (ctrl.stk_Thumbnail_Page1.Children.Count > 0)
                    {
                        // Uses Page1's index for Page2 and Page3 as well, which relies on all
                        // three pages holding the same number of slots.
                        for (int i = 0; i < ctrl.stk_Thumbnail_Page1.Children.Count; i++)
                        {
                            ((ThumbnailControl)ctrl.stk_Thumbnail_Page1.Children[i]).TextFontColor = foreColor;
                            ((ThumbnailControl)ctrl.stk_Thumbnail_Page2.Children[i]).TextFontColor = foreColor;
                            ((ThumbnailControl)ctrl.stk_Thumbnail_Page3.Children[i]).TextFontColor = foreColor;
                        }
                    }
                }
            }
            catch (Exception ee)
            {
                LoggerTool.LoggerTool.Instance.Error(ee.ToString());
            }
        }

        /// <summary>
        /// Shared by the select-all callback (isClear false) and the clear callback (isClear true).
        /// The view model updates its check box list first, then the frame is redrawn from the
        /// selection list.
        /// </summary>
        private void InitSelectCheckedStatus(bool isClear)
        {
            // Unlike the casts elsewhere, this type test turns a null or foreign DataContext into
            // a no-op instead of an exception.
            if (this.DataContext is Pages.ShellViewModel)
            {
                ShellViewModel vm = (ShellViewModel)DataContext;
                if (vm != null && vm.SelectThumnailIDList != null)
                {

                    vm.InitSelectedCheckBoxList(isClear);

                    SelectThumbnailFrame();
                }
            }
        }

        /// <summary>
        /// 绑定Control属性
        /// </summary>
        /// <param name="ctrl">控件</param>
        /// <param name="prop">切换属性</param>
        /// <param name="bindPath">切换路径</param>
        /// <param name="mode">绑定出入式</param>
        /// <param name="updatTrigger">切换触发方式</param>
        private void SetBindControl(FrameworkElement ctrl, DependencyProperty prop, string bindPath, BindingMode mode = BindingMode.OneWay, UpdateSourceTrigger updatTrigger = UpdateSourceTrigger.Default)
        {
            // No Source is set, so the path resolves against ctrl's DataContext and follows it
            // when that context changes.
            Binding bind = new Binding(bindPath);
            bind.Mode = mode;
            bind.UpdateSourceTrigger = updatTrigger;
            ctrl.SetBinding(prop, bind);
        }

        private static void SetThumbnailMessage(ThumbnailControl tbc, ShellViewModel vm, int index)
        {
            // Example: with 7 items, slots 0 to 6 are shown and slots 7 to 19 are hidden. Hidden
            // keeps their layout space.
            if (index >= vm.PageThumblDataList.Count)
            {
                tbc.Visibility = Visibility.Hidden;
                // A hidden slot holds no item, so no frame marks it as selected.
                tbc.ThumbnailId = -1;
                return;
            }
            tbc.Visibility = Visibility.Visible;
            tbc.DispImage = vm.PageThumblDataList[index].DispImage;
            tbc.ThumbnailId = vm.PageThumblDataList[index].ID;
            tbc.DateTime = vm.PageThumblDataList[index].ImgDateTimeStr;
            tbc.ThumbnailToolTip = vm.PageThumblDataList[index].ToolTip;
            tbc.IsIconType = vm.PageThumblDataList[index].IsIconType;
            tbc.TextBoxIsReadOnly = vm.PageThumblDataList[index].IsReadOnly;
            // Every field comes from the same PageThumblDataList entry, so the slot's id, image
            // and model describe one item.
            tbc.ThumbnailModelData = vm.PageThumblDataList[index];
            tbc.CtrlTitle = vm.PageThumblDataList[index].Title;
        }

        /// <summary>
        /// 收到检知信息更新单个缩略图片
        /// </summary>
        public void UpdateThumbnailMessageAndImage(ThumbnailControl tbc, WPFLantedorCamera camera, int no)
        {
            // This method has no try/catch. A null DataContext, a slot without model data, or a
            // source that is not a BitmapImage throws to the caller.
            ShellViewModel vm = (ShellViewModel)DataContext;

            if (tbc != null)
            {
                // Acts only when the slot's model carries the camera's Index. The entry to change
                // in DispThumblDataList is found through the model's DisplayIndex.
                if (tbc.ThumbnailModelData.Index == camera.Index)
                {
                    //dispose data.
                    if (vm.DispThumblDataList[tbc.ThumbnailModelData.DisplayIndex].DispImage != null && vm.DispThumblDataList[tbc.ThumbnailModelData.DisplayIndex].DispImage.Source != null)
                    {
                        BitmapImage img = (BitmapImage)vm.DispThumblDataList[tbc.ThumbnailModelData.DisplayIndex].DispImage.Source;
                        if (img.StreamSource != null)
                        {
                            // The old bitmap's stream is disposed and its Source cleared before
                            // the new Image takes its place in the list.
                            img.StreamSource.Dispose();
                        }
                        vm.DispThumblDataList[tbc.ThumbnailModelData.DisplayIndex].DispImage.Source = null;
                    }


                    Image image = new Image();
                    // The image and the time string both come from snapshot no, so no must be a
                    // valid index into CameraSnapshotList.
                    image.Source = vm.GetImageSource(camera, no, null);

                    vm.DispThumblDataList[tbc.ThumbnailModelData.DisplayIndex].DispImage = image;
                    vm.DispThumblDataList[tbc.ThumbnailModelData.DisplayIndex].ImgDateTimeStr = camera.CameraSnapshotList[no].updateTime;

                    // Only image, id and date are copied to the slot. Its title, tooltip,
                    // read-only flag and model stay as SetThumbnailMessage left them.
                    tbc.DispImage = vm.DispThumblDataList[tbc.ThumbnailModelData.DisplayIndex].DispImage;
                    tbc.ThumbnailId = vm.DispThumblDataList[tbc.ThumbnailModelData.DisplayIndex].ID;
                    tbc.DateTime = vm.DispThumblDataList[tbc.ThumbnailModelData.DisplayIndex].ImgDateTimeStr;
                }



            }

         
        }

       
    }
}
