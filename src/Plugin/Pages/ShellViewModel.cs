/*
 * Backs the main shell window. It keeps the camera list received at login and rebuilds two things
 * from it: the grid rows, which are all devices or only those whose login failed, and a flat list
 * of thumbnails with one entry per camera channel. Per-row IsSelected changes reach a tri-state
 * "all selected" value through PropertyChanged handlers, which are attached as cameras enter
 * UserLoginResultData, and two flags stop the two directions from feeding each other. Zoom and
 * context-menu actions open either an image preview dialog or an external settings tool process.
 * Those processes are tracked by MAC address and channel, together with memory-mapped blocks
 * shared with the tool under named mutexes. Options and menu stay disabled while any tool is
 * tracked, and closing the shell is refused while tools are open. Several boolean properties are
 * only flipped to make the view redraw or scroll, so their value carries no meaning, only the
 * change notification does.
 */
using log4net;
using log4net.Repository.Hierarchy;
using Lorvolin.Bus.AdminConsole.AcWpfControl;
using Plugin.Common;
using Plugin.Control;
using Plugin.Message;
using Plugin.Model;
using Plugin.Progress;
using Plugin.Pages.Detect;
using Plugin.Pages.ImagePreview;
using Plugin.Pages.Login;
using Plugin.Pages.Option;
using TORVEZA.Common;
using TORVEZA.Message;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.IO.MemoryMappedFiles;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using Stylet;
using StyletIoC;
using System.Security.AccessControl;
using System.Windows.Media;
using formImage = System.Windows.Controls.Image;

namespace Plugin.Pages
{
    /// <summary>
    /// MainWindow ViewModel
    /// </summary>
    public class ShellViewModel : Screen, 
        IHandle<SendUserLoginResultDataEvent>,
        IHandle<LoginGeneticCameraDataEvent>
    {
        /// <summary>
        /// Relative image URI used when a camera has an unencrypted but missing snapshot for the
        /// requested channel; GetImageSource loads it once into the static NoImageImage and reuses
        /// it afterwards.
        /// </summary>
        private const string NoImagePath = "/Images/Report_NoImage.jpg";

        /// <summary>
        /// iPro設定のExe名称
        /// </summary>
        public const string GarsaVikAdvancedSettings = "garsaVikAdvancedSettings.exe";

        /// <summary>
        /// IoC container
        /// </summary>
        private readonly StyletIoC.IContainer _container;

        /// <summary>
        /// WindowManger
        /// </summary>
        private readonly IWindowManager _windowManager;

        /// <summary>
        /// Progress dialog, made before it is shown so that it hears a close that comes first
        /// </summary>
        private ProgressWindowViewModel _progress;

        /// <summary>
        /// EventAggregator
        /// </summary>
        private readonly IEventAggregator _eventAggregator;

        /// <summary>
        /// CloseShellWindowフラグ
        /// </summary>
        private bool isCloseShellWindow = false;

        /// <summary>
        /// CloseShellWindowフラグ
        /// </summary>
        public bool IsCloseShellWindow
        {
            get { return isCloseShellWindow; }
            set
            {
                isCloseShellWindow = value;
                // The name passed here must match the property name exactly, or bound controls do
                // not refresh; every property in this class repeats this pattern.
                NotifyOfPropertyChange("IsCloseShellWindow");
            }
        }

        /// <summary>
        /// 現在読み込んでいるインデックス
        /// </summary>
        private int _readIndex = 0;

        /// <summary>
        /// 現在のサムネイルのインデックス
        /// </summary>
        private int _thumIndex = 0;

        /// <summary>
        /// サムネイルの開始のインデックス
        /// </summary>
        public int StartDispThumblDataIndex = 0;

        /// <summary>
        /// カメラデバイスリストのデータ
        /// </summary>
        private ObservableCollection<WPFLantedorCamera> _userLoginResultData = null;

        /// <summary>
        /// カメラデバイスリストのデータ
        /// </summary>
        public ObservableCollection<WPFLantedorCamera> UserLoginResultData
        {
            get { return _userLoginResultData; }
            set
            {
                _userLoginResultData = value;
                NotifyOfPropertyChange("UserLoginResultData");
            }
        }

        /// <summary>
        /// 実際に使われているカメラ装置リストのデータ
        /// </summary>
        private ObservableCollection<WPFLantedorCamera> RealUserLoginResultData = null;

        /// <summary>
        /// iPro設定画面表示フラグ
        /// </summary>
        private bool garsaVikAdvancedSettingsShowing = false;

        /// <summary>
        /// 処理中か状態かどうか。
        /// </summary>
        private bool _isProcessing = false;

        /// <summary>
        /// ズーム画像ID
        /// </summary>
        public int ZoomSelectId { get; set; }

        /// <summary>
        /// 画像の表示枚数
        /// </summary>
        public int DrawImageNum { get; set; }

        /// <summary>
        /// Row index of the thumbnail to highlight, written by ThumbnailScroll and DataGridSorted;
        /// it starts at -1 from its backing field, which matches no row.
        /// </summary>
        public int SelectThumbnailID
        {
            get
            {
                return _selectThumnailID;
            }
            set
            {
                _selectThumnailID = value;
                NotifyOfPropertyChange("SelectThumbnailID");
            }
        }

        /// <summary>
        /// Drives the restore button; only SetBtnCtrlByThumb changes it, and only when exactly one
        /// thumbnail is selected does it become true.
        /// </summary>
        private bool isRestoreBtnEnable = false;

        public bool IsRestoreBtnEnable
        {
            get
            {
                return isRestoreBtnEnable;
            }
            set
            {
                isRestoreBtnEnable = value;
                NotifyOfPropertyChange("IsRestoreBtnEnable");
            }
        }

        /// <summary>
        /// Drives the delete button; SetBtnCtrlByThumb makes it true whenever at least one
        /// thumbnail is selected.
        /// </summary>
        private bool isDeleteBtnEnable = false;

        public bool IsDeleteBtnEnable
        {
            get
            {
                return isDeleteBtnEnable;
            }
            set
            {
                isDeleteBtnEnable = value;
                NotifyOfPropertyChange("IsDeleteBtnEnable");
            }
        }

        /// <summary>
        /// IDs of the thumbnails currently selected; SetBtnCtrlByThumb derives both button states
        /// from its count, and DataGridSorted resets it to the single re-selected row.
        /// </summary>
        public List<int> SelectThumnailIDList = new List<int>();

        /// <summary>
        /// Show表示するメニューのステータスフラグ
        /// </summary>
        private bool DeviceMenuState = true;

        /// <summary>
        /// サムネイルデータリストのデータ
        /// </summary>
        public List<ThumbnailModel> DispThumblDataList = null;

        /// <summary>
        /// ページ用サムネイルデータリスト
        /// </summary>
        public List<ThumbnailModel> PageThumblDataList = null;


        /// <summary>
        /// IPロー設定ダイアログ用Process
        /// </summary>
        private Dictionary<string, Dictionary<int, Process>> _dGarsaVikAdvancedSettingsDic = new Dictionary<string, Dictionary<int, Process>>();

        /// <summary>
        /// iPro設定プロセスのメモリ共有
        /// </summary>
        private Dictionary<string, MemoryMappedFile> _memoryMappedFile = new Dictionary<string, MemoryMappedFile>();

        /// <summary>
        /// 閉まるiPro設定メモリ共通。
        /// </summary>
        private Dictionary<string, MemoryMappedFile> _memoryMappedFileClose = new Dictionary<string, MemoryMappedFile>();

        private List<string> closeMac = new List<string>();

        /// <summary>
        /// プロセスの強制復帰。
        /// </summary>
        /// <param name="hWnd"></param>
        /// <param name="fAltTab"></param>
        [DllImport("user32.dll")]
        public static extern void SwitchToThisWindow(IntPtr hWnd, bool fAltTab);

        /// <summary>
        /// ジャンプ先のサムネイルのＩＤ
        /// </summary>
        private int _selectThumnailID = -1;

        /// <summary>
        /// BackGroundColor変更フラグ
        /// </summary>
        private bool _isColorChange = false;

        /// <summary>
        /// BackGroundColor変更フラグ
        /// </summary>
        public bool IsColorChange
        {
            get
            {
                return _isColorChange;
            }
            set
            {
                _isColorChange = value;
                NotifyOfPropertyChange("IsColorChange");
            }
        }

        /// <summary>
        /// ScrollChange判定のためのフラグ変数
        /// </summary>
        private bool _scrollChangeEventFlg = false;

        /// <summary>
        /// ScrollChange判定のためのフラグ変数のチェッカー
        /// </summary>
        public bool ScrollChangeEventFlg
        {
            get
            {
                return _scrollChangeEventFlg;
            }
            set
            {
                _scrollChangeEventFlg = value;
                NotifyOfPropertyChange("ScrollChangeEventFlg");
            }
        }

        /// <summary>
        /// メニューボタンのインデックス
        /// </summary>
        private int _deviceMenuIndex = 0;

        /// <summary>
        /// メニューボタンのインデックス
        /// </summary>
        public int DeviceMenuIndex
        {
            get
            {
                return _deviceMenuIndex;
            }
            set
            {
                _deviceMenuIndex = value;
                // Setting the index rebuilds rows and thumbnails at once through
                // DeviceMenuChanged, even when the value is unchanged; 0 shows all devices and any
                // other value shows only cameras whose login result is not OK.
                DeviceMenuChanged(_deviceMenuIndex);
                NotifyOfPropertyChange("DeviceMenuIndex");
            }
        }
       
        /// <summary>
        /// Tri-state value: true when every visible row is selected, false when none is, null when
        /// only some are; null is only produced by LantedorCamera_PropertyChanged.
        /// </summary>
        private bool? _isAllItemsSelected = true;

        public bool? IsAllItemsSelected
        {
            get
            {
                return _isAllItemsSelected;
            }
            set
            {
                _isAllItemsSelected = value;
                NotifyOfPropertyChange("IsAllItemsSelected");
                // _isSetAllCheck is false only while LantedorCamera_PropertyChanged sets this value
                // from the item counts. In that case the new value is just displayed and not
                // pushed back to the rows, and the flag is re-armed at the end of the setter.
                if (_isSetAllCheck)
                {
                    // Lowering _isSetOneCheck while rows are changed below stops each row's
                    // IsSelected notification from writing IsAllItemsSelected back mid-loop; the
                    // count text is still refreshed per row because that part of the handler is
                    // outside the flag.
                    _isSetOneCheck = false;
                    // Checking all shows the password update menu item, unchecking all hides it.
                    if(_isAllItemsSelected.Value == true)
                    {
                        UpdatePasswordMenuItemVisibility = Visibility.Visible;
                    }
                    else
                    {
                        UpdatePasswordMenuItemVisibility = Visibility.Collapsed;
                    }
                    foreach (WPFLantedorCamera camera in DataGridItems)
                    {
                        // An indeterminate (null) value leaves every row's selection as it is.
                        if (_isAllItemsSelected.HasValue) { camera.IsSelected = (bool)_isAllItemsSelected; }
                    }
                    // With no rows there is nothing to update a password for, so the item stays
                    // hidden even after checking all.
                    if(DataGridItems.Count <= 0)
                    {
                        UpdatePasswordMenuItemVisibility = Visibility.Collapsed;
                    }
                    // Re-armed before the setter ends so that later single-row clicks update the
                    // header checkbox again.
                    _isSetOneCheck = true;
                }
                // Re-armed unconditionally, so the suppression set by
                // LantedorCamera_PropertyChanged lasts for exactly one assignment.
                _isSetAllCheck = true;
            }
        }

        /// <summary>
        /// Menuでデータグリッドのクリック処理と重複しないようにするためフラグ
        /// </summary>
        private bool _isSetAllCheck = true;

        /// <summary>
        /// Menuでデータグリッドのクリック処理と重複しないようにするためフラグ
        /// </summary>
        private bool _isSetOneCheck = true;

        /// <summary>
        /// Row index reselected after a sort, recovered from the row's Guid modulo
        /// CommonData.ThumbailImageNo; -1 until the first sort.
        /// </summary>
        private int sortComplatedTargetId = -1;

        /// <summary>
        /// スクロールターゲットのデバスのインデックス
        /// </summary>
        private int _scrollViewToDeviceId = -1;

        /// <summary>
        /// スクロールターゲットのデバスのインデックス
        /// </summary>
        public int ScrollViewToDeviceId
        {
            // Target row for the grid to scroll to; writers raise IsDisableDataGridSelectEvent
            // around the assignment so the scroll does not loop back into
            // DeviceDataGridSelectionChanged.
            get
            {
                return _scrollViewToDeviceId;
            }

            set
            {
                _scrollViewToDeviceId = value;
                NotifyOfPropertyChange("ScrollViewToDeviceId");
            }
        }

        /// <summary>
        /// ThumbnailのScroll判定　cpmboControlのチェックのために
        /// </summary>
        private bool _thumbnailScrollChangedFlag = false;

        /// <summary>
        /// ThumbnailのScroll判定　cpmboControlのチェックのために
        /// </summary>
        public bool ThumbnailScrollChangedFlag
        {
            get
            {
                return _thumbnailScrollChangedFlag;
            }
            set
            {
                _thumbnailScrollChangedFlag = value;
                NotifyOfPropertyChange("ThumbnailScrollChangedFlag");
            }
        }
        /// <summary>
        /// デバイスリストで選択されたアイテム
        /// </summary>
        private WPFLantedorCamera _deviceDataGridSelectItem = null;

        /// <summary>
        /// デバイスリストで選択されたアイテム
        /// </summary>
        public WPFLantedorCamera DeviceDataGridSelectItem
        {
            get
            {
                return _deviceDataGridSelectItem;
            }

            set
            {
                _deviceDataGridSelectItem = value;
                NotifyOfPropertyChange("DeviceDataGridSelectItem");
            }
        }

        /// <summary>
        /// エラーリスト＆メッセージボード表示フラグ
        /// </summary>
        private bool _isShowErrorList = true;

        /// <summary>
        /// エラーリスト＆メッセージボード表示フラグ
        /// </summary>
        public bool IsShowErrorList
        {
            get { return _isShowErrorList; }
            set
            {
                _isShowErrorList = value;
                NotifyOfPropertyChange("IsShowErrorList");
            }
        }

        /// <summary>
        /// メニュー使用可能かどうか。
        /// </summary>
        private bool _isMenuCanUsed = true;

        /// <summary>
        /// メニュー使用可能かどうか
        /// </summary>
        public bool IsMenuCanUsed
        {
            get { return _isMenuCanUsed; }
            set
            {
                _isMenuCanUsed = value;
                NotifyOfPropertyChange("IsMenuCanUsed");
            }
        }

        /// <summary>
        /// オプション使用可能かどうか。
        /// </summary>
        private bool _isOptionCanUsed = true;

        /// <summary>
        /// オプション使用可能かどうか
        /// </summary>
        public bool IsOptionCanUsed
        {
            get { return _isOptionCanUsed; }
            set
            {
                _isOptionCanUsed = value;
                NotifyOfPropertyChange("IsOptionCanUsed");
            }
        }

        /// <summary>
        /// CloseMainWindowフラグ
        /// </summary>
        private bool _isCloseMainWindow = false;

        /// <summary>
        /// CloseMainWindowフラグ
        /// </summary>
        public bool CloseMainWindow
        {
            get { return _isCloseMainWindow; }
            set
            {
                _isCloseMainWindow = value;
                NotifyOfPropertyChange("CloseMainWindow");
            }
        }

        /// <summary>
        /// Raised only around programmatic changes of the grid selection or scroll target;
        /// DeviceDataGridSelectionChanged returns at once while it is true, so those changes do not
        /// scroll the thumbnails a second time.
        /// </summary>
        public bool IsDisableDataGridSelectEvent = false;

        /// <summary>
        /// 選択されたメニュー
        /// </summary>
        private string _selectMenuStr = string.Empty;

        /// <summary>
        /// 選択されたメニュー
        /// </summary>
        public string SelectMenuStr
        {
            get
            {
                return _selectMenuStr;
            }
            set
            {
                _selectMenuStr = value;
                NotifyOfPropertyChange("SelectMenuStr");
            }
        }

        private string _mainStr = string.Empty;

        public string MainStr
        {
            get
            {
                return _mainStr;
            }
            set
            {
                _mainStr = value;
                NotifyOfPropertyChange("MainStr");
            }
        }

        private string _errorListStr = string.Empty;

        public string ErrorListStr
        {
            get { return _errorListStr; }
            set
            {
                _errorListStr = value;
                NotifyOfPropertyChange("ErrorListStr");
            }
        }

        private string _messageStr = string.Empty;

        public string MessageStr
        {
            get { return _messageStr; }
            set
            {
                _messageStr = value;
                NotifyOfPropertyChange("MessageStr");
            }
        }

        private string _ipAddressStr = string.Empty;

        public string IPAddressStr
        {
            get { return _ipAddressStr; }
            set
            {
                _ipAddressStr = value;
                NotifyOfPropertyChange("IPAddressStr");
            }
        }

        private string _modelStr = string.Empty;

        public string ModelStr
        {
            get { return _modelStr; }
            set
            {
                _modelStr = value;
                NotifyOfPropertyChange("ModelStr");
            }
        }

        private string _cameraTitleStr = string.Empty;

        public string CameraTitleStr
        {
            get { return _cameraTitleStr; }
            set
            {
                _cameraTitleStr = value;
                NotifyOfPropertyChange("CameraTitleStr");
            }
        }

        private string _macAddressStr = string.Empty;

        public string MacAddressStr
        {
            get { return _macAddressStr; }
            set
            {
                _macAddressStr = value;
                NotifyOfPropertyChange("MacAddressStr");
            }
        }

        private string _serialNoStr = string.Empty;

        public string SerialNoStr
        {
            get { return _serialNoStr; }
            set
            {
                _serialNoStr = value;
                NotifyOfPropertyChange("SerialNoStr");
            }
        }

        private string _versionStr = string.Empty;

        public string VersionStr
        {
            get { return _versionStr; }
            set
            {
                _versionStr = value;
                NotifyOfPropertyChange("VersionStr");
            }
        }


        private string _httpsStr = string.Empty;

        public string HTTPSStr
        {
            get { return _httpsStr; }
            set
            {
                _httpsStr = value;
                NotifyOfPropertyChange("HTTPSStr");
            }
        }

        private string _selectedRegisteredDevicesCountStr = string.Empty;

        public string SelectedRegisteredDevicesCountStr
        {
            get { return _selectedRegisteredDevicesCountStr; }
            set
            {
                _selectedRegisteredDevicesCountStr = value;
                NotifyOfPropertyChange("SelectedRegisteredDevicesCountStr");
            }
        }

        private string _optionMenuTitleStr = string.Empty;

        public string OptionMenuTitleStr
        {
            get { return _optionMenuTitleStr; }
            set
            {
                _optionMenuTitleStr = value;
                NotifyOfPropertyChange("OptionMenuTitleStr");
            }
        }

        private string _contextMenuStr = string.Empty;

        public string ContextMenuStr
        {
            get { return _contextMenuStr; }
            set
            {
                _contextMenuStr = value;
                NotifyOfPropertyChange("ContextMenuStr");
            }
        }

        private string _contextMenuUpdPwStr = string.Empty;

        public string ContextMenuUpdPwStr
        {
            get { return _contextMenuUpdPwStr; }
            set
            {
                _contextMenuUpdPwStr = value;
                NotifyOfPropertyChange("ContextMenuUpdPwStr");
            }
        }

        private Visibility _updatePasswordMenuItemVisibility = Visibility.Collapsed;
        public Visibility UpdatePasswordMenuItemVisibility
        {
            get { return _updatePasswordMenuItemVisibility; }
            set
            {
                _updatePasswordMenuItemVisibility = value;
                NotifyOfPropertyChange("UpdatePasswordMenuItemVisibility");
            }
        }

        private Visibility _zoomAndToGarsavikMenuItemVisibility = Visibility.Collapsed;
        public Visibility ZoomAndToGarsavikMenuItemVisibility
        {
            get { return _zoomAndToGarsavikMenuItemVisibility; }
            set
            {
                _zoomAndToGarsavikMenuItemVisibility = value;
                NotifyOfPropertyChange("ZoomAndToGarsavikMenuItemVisibility");
            }
        }


        private string _shellWindowTitleStr = string.Empty;

        public string ShellWindowTitleStr
        {
            get { return _shellWindowTitleStr; }
            set
            {
                _shellWindowTitleStr = value;
                NotifyOfPropertyChange("ShellWindowTitleStr");
            }
        }

        private string _munualMenuTitleStr = string.Empty;

        public string MunualMenuTitleStr
        {
            get
            {
                return _munualMenuTitleStr;
            }
            set
            {
                _munualMenuTitleStr = value;
                NotifyOfPropertyChange("MunualMenuTitleStr");
            }
        }

        /// <summary>
        /// Static, so shared by every instance. While false, closing skips the confirmation,
        /// reopens the login window and sets it back to true; while true, closing asks the user
        /// first.
        /// </summary>
        private static bool _isShwoCloseMessageBox = true;

        /// <summary>
        /// Static cache, built on first use by GetImageSource and shared by all instances.
        /// </summary>
        private static BitmapImage NoImageImage = null;

        /// <summary>
        /// Static cache, built on first use from the Language option in force at that moment and
        /// reused after that for every encrypted camera.
        /// </summary>
        private static BitmapImage EncryptImageImage = null;

        /// <summary>
        /// Scratch list reused by FlipPageUpdate to assemble one page before it is copied into
        /// PageThumblDataList.
        /// </summary>
        private List<ThumbnailModel> pageThumblDataList_t = new List<ThumbnailModel>();

        /// <summary>
        /// Indexed by the Language option parsed as an integer, so that value must lie between 0
        /// and 11; an out-of-range value throws when the image is first needed.
        /// </summary>
        private static string[] ReportEncryptImagePaths = new string[]
        {
            "/Images/Report_Encrypt_ja.jpg",
            "/Images/Report_Encrypt_en.jpg",
            "/Images/Report_Encrypt_fr.jpg",
            "/Images/Report_Encrypt_it.jpg",
            "/Images/Report_Encrypt_de.jpg",
            "/Images/Report_Encrypt_es.jpg",
            "/Images/Report_Encrypt_ru.jpg",
            "/Images/Report_Encrypt_zh.jpg",
            "/Images/Report_Encrypt_en.jpg",
            "/Images/Report_Encrypt_pt.jpg",
            "/Images/Report_Encrypt_ko.jpg",
            "/Images/Report_Encrypt_tw.jpg"
        };

        /// <summary>
        /// Rows shown in the grid, in display order. A position in this collection is the row index
        /// stored in ThumbnailModel.Index and ID and encoded in each camera's Guid, and
        /// DataGridSorted reorders it to match the grid's sort.
        /// </summary>
        public ObservableCollection<WPFLantedorCamera> DataGridItems = new ObservableCollection<WPFLantedorCamera>();

        public ShellViewModel(
            StyletIoC.IContainer container, 
            IWindowManager windowManager, 
            IEventAggregator eventAggregator)
        {
            _container = container;
            _windowManager = windowManager;
            _eventAggregator = eventAggregator;
            // From here on, SendUserLoginResultDataEvent and LoginGeneticCameraDataEvent arrive
            // through the two Handle methods; CloseShellWindow unsubscribes and resubscribes only
            // when the close is cancelled.
            _eventAggregator.Subscribe(this);
            DispThumblDataList = new List<ThumbnailModel>();
            PageThumblDataList = new List<ThumbnailModel>();
            // DataGridItems is still empty here, so the setter only hides the password update item
            // and changes no row.
            IsAllItemsSelected = true;
        }

        /// <summary>
        /// Fills every label from the wording table by numeric ID; Handle calls it again after an
        /// option change, so the labels follow a newly chosen language.
        /// </summary>
        protected override void OnViewLoaded()
        {
            SelectMenuStr = CommonFunction.WordingInstace.GetWordingById(13040001);
            MainStr = CommonFunction.WordingInstace.GetWordingById(13050003);
            ErrorListStr = CommonFunction.WordingInstace.GetWordingById(13050004);
            MessageStr = CommonFunction.WordingInstace.GetWordingById(11130042);
            IPAddressStr = CommonFunction.WordingInstace.GetWordingById(11130031);
            ModelStr = CommonFunction.WordingInstace.GetWordingById(11140025);
            CameraTitleStr = CommonFunction.WordingInstace.GetWordingById(11210001);
            MacAddressStr = CommonFunction.WordingInstace.GetWordingById(11140026);
            SerialNoStr = CommonFunction.WordingInstace.GetWordingById(11130038);
            VersionStr = CommonFunction.WordingInstace.GetWordingById(11130039);
            HTTPSStr = CommonFunction.WordingInstace.GetWordingById(11130034);
            OptionMenuTitleStr = CommonFunction.WordingInstace.GetWordingById(11140024);
            ContextMenuStr = CommonFunction.WordingInstace.GetWordingById(11130064);
            ContextMenuUpdPwStr = CommonFunction.WordingInstace.GetWordingById(13200049);
            ShellWindowTitleStr = CommonFunction.WordingInstace.GetWordingById(13200056);
            MunualMenuTitleStr = CommonFunction.WordingInstace.GetWordingById(11140023);
        }

        /// <summary>
        /// GetWNV,GetWEBカメラレポートを表示する。
        /// </summary>
        /// <param name="message"></param>
        public void Handle(LoginGeneticCameraDataEvent message)
        {
            // The detect result dialog is modal, so menu items stay hidden and grid sorting stays
            // off while it is open; nothing here restores them, and the next
            // SendUserLoginResultDataEvent sets them again from the row count.
            ZoomAndToGarsavikMenuItemVisibility = Visibility.Collapsed;
            UpdatePasswordMenuItemVisibility = Visibility.Collapsed;
            ShellView.CustomDataGrid.CanUserSortColumns = false;
            DetectResultViewModel detectResultViewModel = _container.Get<DetectResultViewModel>();
            // The event's camera collection is handed over as is; ShowModelType true here, unlike
            // the password re-entry dialog, which passes false.
            detectResultViewModel.DetectResultData = message.CameraDatas;
            detectResultViewModel.ShowModelType = true;
            _windowManager.ShowDialog(detectResultViewModel, this);
        }

        #region "ShowProgressWindow系"

        /// <summary>
        /// The view model is fetched on the calling thread before any window exists. The modal
        /// ShowDialog is then dispatched to the UI thread from a separate thread, so OpenProgress
        /// returns at once and the caller can go on working while the progress dialog is open.
        /// </summary>
        private void OpenProgress()
        {
            _progress = _container.Get<ProgressWindowViewModel>();
            Thread thr = new Thread(StartProgress);
            thr.Start();
        }

        private void StartProgress()
        {
            Execute.OnUIThread(ShowProgressWidnow);
        }

        private void CloseProgress()
        {
            // Closing goes through an event rather than a direct call.
            // OpenGarsaVikConfigurationToolProcess publishes it twice on a normal launch, once
            // after the worker task and once in its finally block.
            _eventAggregator.Publish(new CloseProgressWindowEvent());
        }
        private void ShowProgressWidnow()
        {
            _windowManager.ShowDialog(_progress, this);
        }
        #endregion

        /// <summary>
        /// OptionWindowを表示する。
        /// </summary>
        public void OpenOptionWindow()
        {
            // Modal; the main window stays blocked until the option window closes.
            OptionMainViewModel optionViewModel = _container.Get<OptionMainViewModel>();
            _windowManager.ShowDialog(optionViewModel, this);
        }

        /// <summary>
        /// 画像をGetする。
        /// </summary>
        /// <param name="camera"></param>
        /// <param name="no"></param>
        /// <param name="image"></param>
        /// <returns></returns>
        public BitmapImage GetImageSource(WPFLantedorCamera camera, int no,  formImage image = null)
        {
            // Picks one of three images. An unencrypted camera whose snapshot list has a non-null
            // bitmap at index no gets that bitmap. An encrypted camera gets the localized encrypt
            // image regardless of its snapshots. Anything else gets the no-image picture. Example:
            // unencrypted, two snapshots, no = 1 with a bitmap returns that bitmap, while no = 2
            // returns the no-image picture.
            BitmapImage bitmap = null;
            if (!camera.EncryptImage &&
                camera.CameraSnapshotList != null &&
            camera.CameraSnapshotList.Count > no &&
            camera.CameraSnapshotList[no].BitmapImage != null)
            {
                if (image != null)
                {
                    // Only when a target control is given is it stored as the snapshot's Parent;
                    // preview callers pass none and leave the stored Parent as it was.
                    camera.CameraSnapshotList[no].Parent = image;
                }
                bitmap = camera.CameraSnapshotList[no].BitmapImage;
            }

            else if (camera.EncryptImage)
            {
                if (EncryptImageImage == null)
                {
                    // The option file is read and its Language parsed only on this first load;
                    // later calls reuse the cached image.
                    EncryptImageImage = new BitmapImage(new Uri(ReportEncryptImagePaths[int.Parse(Plugin.Common.CommonFunction.
                    OptionInstace.ReadOptionFile().Language)], UriKind.Relative));
                }
                bitmap = EncryptImageImage;
            }
            else
            {
                if (NoImageImage == null)
                {
                    NoImageImage = new BitmapImage(new Uri(NoImagePath, UriKind.Relative));
                }
                bitmap = NoImageImage;
            }
            return bitmap;
        }

        /// <summary>
        /// サムネイルデータを作る。
        /// </summary>
        /// <param name="index"></param>
        /// <param name="no"></param>
        public void CreateDispThumblData(int index, int no, int cameraCount)
        {
            // Records the camera's current row position, which changes after rebuilds and sorts.
            DataGridItems[index].Index = index;
            // Recomputed on every call, so a camera with several channels refreshes the same
            // "label : selected /total" text once per channel.
            SelectedRegisteredDevicesCountStr = CommonFunction.WordingInstace.GetWordingById(13050006) + " : " + DataGridItems.Count(c => c.IsSelected).ToString() + " /" + DataGridItems.Count.ToString();
            ThumbnailModel thumbModel = null;
            // Thumbnail models are reused by their flat position cameraCount and are only appended
            // past the end. Rebuilding the list therefore overwrites existing entries in place; if
            // the new list is shorter, UpdateDeviceAndThumblDataList drops the old entries beyond it.
            if (cameraCount < DispThumblDataList.Count)
            {
                // Reused model: its Image control and every field set below are replaced, so
                // nothing from the previous camera at this position survives.
                thumbModel = DispThumblDataList[cameraCount];
            }
            else
            {
                thumbModel = new ThumbnailModel();
            }
            // Single-channel cameras number their thumbnail 0, multi-channel cameras number
            // channels from 1; a camera with CameraCount 3 gets No 1, 2 and 3 for no 0, 1 and 2.
            // ImageZoomCommandProcess and ContextMenuPreviewMouseDown undo this shift.
            thumbModel.No = DataGridItems[index].CameraCount <= 1 ? no : no + 1;
            // Guid encodes No times ThumbailImageNo plus the row index, so Guid modulo
            // ThumbailImageNo gives the row back while the index is below that constant. Writing
            // the constant as N, row 4 channel No 2 gives 2N+4, and taking it modulo N gives 4.
            // Each channel overwrites the value, so a multi-channel camera ends up with its last
            // channel's No.
            DataGridItems[index].Guid = ((thumbModel.No * CommonData.ThumbailImageNo) + index).ToString();
            thumbModel.IsMulti = DataGridItems[index].CameraCount > 1;
            // The server update time is the default; it is replaced by the snapshot's own time
            // only in the case where GetImageSource returns that snapshot.
            string DisplayUpdateTime = DataGridItems[index].ServerUpdateTime;
            if (!DataGridItems[index].EncryptImage &&
                DataGridItems[index].CameraSnapshotList != null &&
                DataGridItems[index].CameraSnapshotList.Count > no &&
                DataGridItems[index].CameraSnapshotList[no].BitmapImage!= null)
            {
                DisplayUpdateTime = DataGridItems[index].CameraSnapshotList[no].updateTime;
            }
            // A fresh Image control per call, passed to GetImageSource so the snapshot can be
            // linked to it.
            formImage parent = new formImage();
            parent.Source = GetImageSource(DataGridItems[index], no, parent);
            thumbModel.DispImage = parent;
            // Titles and tool tips show the 1-based row number, while Index and ID keep the
            // 0-based one.
            thumbModel.Title = (index + 1).ToString() + " / " + DataGridItems[index].CameraName;
            thumbModel.ToolTip = (index + 1).ToString() + " / " + DataGridItems[index].CameraName +
                "\r\n" + DataGridItems[index].Ip + " UpdateTime" + DisplayUpdateTime;
            thumbModel.Index = index;
            // ID is the row index, shared by all channels of one camera; ThumbnailScroll searches
            // by it.
            thumbModel.ID = index;
            thumbModel.ImgDateTimeStr = DisplayUpdateTime;
            thumbModel.IsReadOnly = false;
            // The icon type is set only for cameras whose login succeeded and whose camera type is
            // known; ContextMenuPreviewMouseDown applies the same two tests when choosing between
            // the settings tool and a preview.
            thumbModel.IsIconType = DataGridItems[index].LoginResult == LoginResultEnum.OK;
            // Flat position of this thumbnail across all cameras and channels.
            thumbModel.DisplayIndex = cameraCount;
            if (CommonFunction.OptionInstace.GetCameraTypeByWPFLantedorCamera(DataGridItems[index]).Equals(""))
            {
                thumbModel.IsIconType = false;
            }
            // Only newly created models are appended; reused ones are already in the list at this
            // position.
            if (cameraCount >= DispThumblDataList.Count)
                DispThumblDataList.Add(thumbModel);
            
        }

        /// <summary>
        /// カメラデバイスリストとサムネイルデータを更新する。
        /// </summary>
        private void UpdateDeviceAndThumblDataList(bool IsOptionChanged = false)
        {
            // The first call creates the collection and attaches the handler that subscribes each
            // added camera to LantedorCamera_PropertyChanged; later calls only empty it and keep
            // the handler.
            if (UserLoginResultData == null)
            {
                UserLoginResultData = new ObservableCollection<WPFLantedorCamera>();
                UserLoginResultData.CollectionChanged += UserLoginResultData_CollectionChanged;
            }
            else
            {
                UserLoginResultData.Clear();
            }

            // DataGridItems and UserLoginResultData are refilled below with the same camera
            // objects, in the same order.
            DataGridItems.Clear();

            // Before any login data has arrived, both row collections stay empty and the thumbnail
            // lists are left as they were.
            if (RealUserLoginResultData == null)
            {
                return;
            }

            // Counts cameras whose login result is not OK; the count is used only to force the
            // error list on when it is zero.
            int warningErrorCount = 0;
            foreach (WPFLantedorCamera camera in RealUserLoginResultData)
            {
                switch (camera.LoginResult)
                {
                    case LoginResultEnum.OK:
                        break;
                    default:
                        warningErrorCount++;
                        // After an option change, the message is read again from the wording table
                        // so it appears in the new language.
                        if (IsOptionChanged)
                        {
                            camera.Message = CommonFunction.WordingInstace.GetWordingById(camera.ErrorMessageID);
                        }
                        break;
                }
                // Unsupported cameras also get their message refreshed, even when their login
                // succeeded.
                if (!camera.IsSupport)
                {
                    if (IsOptionChanged)
                    {
                        camera.Message = CommonFunction.WordingInstace.GetWordingById(camera.ErrorMessageID);
                    }
                }
                // All-devices view adds every camera; the other view adds only cameras whose login
                // result is not OK.
                if (DeviceMenuState)
                {
                    UserLoginResultData.Add(camera);
                    DataGridItems.Add(camera);
                }
                else
                {
                    switch (camera.LoginResult)
                    {
                        case LoginResultEnum.OK:
                            break;
                        default:
                            UserLoginResultData.Add(camera);
                            DataGridItems.Add(camera);
                            break;
                    }
                }
            }
            if (warningErrorCount == 0)
            {
                IsShowErrorList = true;
            }

            // Each row adds max(CameraCount, 1) thumbnails. For rows with CameraCount 0, 3 and 1,
            // this gives 1 + 3 + 1 = 5 thumbnails at flat positions 0 to 4, with cameraCount
            // ending at 5.
            var cameraCount = 0;
            for (int i = 0; i < DataGridItems.Count; i++)
            {
                var max =  DataGridItems[i].CameraCount <= 0 ? 1 : DataGridItems[i].CameraCount;
                for (int j = 0; j < max; j++)
                {
                    CreateDispThumblData(i, j, cameraCount);
                    cameraCount++;
                }
            }
            // Thumbnails left over from a longer list (e.g. all devices -> errors only) are dropped.
            DispThumblDataList.RemoveRange(cameraCount, DispThumblDataList.Count - cameraCount);

            // The page list starts as a full copy with as many entries as thumbnails;
            // FlipPageUpdate later overwrites its entries in place and never changes its length.
            PageThumblDataList.Clear();
            for (int i = 0; i < DispThumblDataList.Count; i++)
            {
                PageThumblDataList.Add(DispThumblDataList[i]);
            }
            // Shown thumbnails start again from the first one after every rebuild.
            StartDispThumblDataIndex = 0;
            // The shown thumbnail page is redrawn from the rebuilt lists.
            ScrollChangeEventFlg = !ScrollChangeEventFlg;
        }

        /// <summary>
        /// 画面を更新する。
        /// </summary>
        /// <param name="message"></param>
        public void Handle(SendUserLoginResultDataEvent message)
        {
            // APIデータ画面のの初期化
            if (!message.ShowModelType)
            {
                // API-data path: the event carries no cameras, and the shown data is rebuilt from
                // the list kept at login. Any exception while the grid's sort is cleared is
                // ignored, and processing continues.
                try
                {
                    ShellView.CustomDataGrid.Items.SortDescriptions.Clear();
                    if (ShellView.CustomDataGrid.Columns != null)
                    {
                        foreach (DataGridColumn item in ShellView.CustomDataGrid.Columns)
                        {
                            item.SortDirection = null;
                        }
                    }
                }
                catch
                {

                }
                // Menu items and sorting follow the rows shown before this rebuild.
                if (DataGridItems.Count <= 0)
                {
                    ZoomAndToGarsavikMenuItemVisibility = Visibility.Collapsed;
                    UpdatePasswordMenuItemVisibility = Visibility.Collapsed;
                    ShellView.CustomDataGrid.CanUserSortColumns = false;
                }
                else
                {
                    ZoomAndToGarsavikMenuItemVisibility = Visibility.Visible;
                    UpdatePasswordMenuItemVisibility = Visibility.Visible;
                    ShellView.CustomDataGrid.CanUserSortColumns = true;
                }
                // In the errors-only view, the kept list is left alone so that devices hidden by
                // the filter are not lost.
                if (RealUserLoginResultData != null && DeviceMenuState)
                {
                    RealUserLoginResultData.Clear();
                }
                // On this path the kept camera list is refilled from the rows currently shown, not
                // from the message, while they are all devices; the errors-only rows are a part of it.
                for (int i = 0; DeviceMenuState && i < DataGridItems.Count; i++)
                {
                    RealUserLoginResultData.Add(DataGridItems[i]);
                }
                // Besides reloading the labels, the rebuild below re-reads every error message in
                // the new language.
                if (message.IsOptionChanged)
                {
                    OnViewLoaded();
                    // The theme may have changed: the thumbnails take the new text colour.
                    IsColorChange = !IsColorChange;
                }
                UpdateDeviceAndThumblDataList(message.IsOptionChanged);

                return;
            }
            // Loginデータ画面初期化
            RealUserLoginResultData = message.UserLoginResultData;
            // Menu items and sorting follow whether the login produced any camera at all.
            if (RealUserLoginResultData.Count <= 0)
            {
                ZoomAndToGarsavikMenuItemVisibility = Visibility.Collapsed;
                UpdatePasswordMenuItemVisibility = Visibility.Collapsed;
                ShellView.CustomDataGrid.CanUserSortColumns = false;    
            }
            else
            {
                ZoomAndToGarsavikMenuItemVisibility = Visibility.Visible;
                UpdatePasswordMenuItemVisibility = Visibility.Visible;
                ShellView.CustomDataGrid.CanUserSortColumns = true;
            }
            if (message.IsOptionChanged)
            {
                // On the login path only the labels are reloaded; the colour flag is not flipped
                // here.
                OnViewLoaded();
            }
            UpdateDeviceAndThumblDataList(message.IsOptionChanged);

            // The count starts with the cameras selected at login.
            SelectedRegisteredDevicesCountStr = CommonFunction.WordingInstace.GetWordingById(13050006) + " : " + UserLoginResultData.Count(c => c.IsSelected).ToString() + " /" + UserLoginResultData.Count.ToString();

            // Only the login path reinitialises the thumbnail view, after the lists have been
            // rebuilt.
            ShellView.ThumbnailViewControl.InitViewEvent();

            return;
        }

        /// <summary>
        /// カメラデバイスリストデータに変更ある場合のイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UserLoginResultData_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Every camera added to UserLoginResultData gets its IsSelected changes routed to
            // LantedorCamera_PropertyChanged.
            if (e.NewItems != null)
            {
                foreach (var newItem in e.NewItems)
                {
                    ((WPFLantedorCamera)newItem).PropertyChanged += LantedorCamera_PropertyChanged;
                }
            }

            // Cameras removed one by one are unhooked again.
            if (e.OldItems != null)
            {
                foreach (var oldItem in e.OldItems)
                {
                    ((WPFLantedorCamera)oldItem).PropertyChanged -= LantedorCamera_PropertyChanged;
                }
            }
        }

        /// <summary>
        /// 関連性のオブジェクトの変更があると呼ばれる。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void LantedorCamera_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only selection changes matter; the count covers the visible rows in DataGridItems,
            // not the whole kept list.
            if (e.PropertyName == "IsSelected")
            {
                WPFLantedorCamera item = (WPFLantedorCamera)sender;
                int count = 0;
                foreach (WPFLantedorCamera camera in DataGridItems)
                {
                    if (camera.IsSelected) count++;
                }
                // While the IsAllItemsSelected setter is pushing a value to every row, this flag
                // is false, and only the count text below is refreshed.
                if (_isSetOneCheck)
                {
                    // Lowering _isSetAllCheck makes the next IsAllItemsSelected assignment only
                    // store and display the value, without writing it back to the rows. With 5
                    // rows, 0 selected gives false, 5 selected gives true and 2 selected gives
                    // null (indeterminate).
                    _isSetAllCheck = false;
                    if (count == 0)
                    {
                        IsAllItemsSelected = false;
                        // With nothing selected there is no target for a password update, so the
                        // item is hidden.
                        UpdatePasswordMenuItemVisibility = Visibility.Collapsed;
                    }
                    else if (count == DataGridItems.Count)
                    {
                        IsAllItemsSelected = true;
                        UpdatePasswordMenuItemVisibility = Visibility.Visible;
                    }
                    else
                    {
                        IsAllItemsSelected = null;
                        UpdatePasswordMenuItemVisibility = Visibility.Visible;
                    }
                }
                // Shows selected over visible rows, for example "label : 2 /5".
                SelectedRegisteredDevicesCountStr = CommonFunction.WordingInstace.GetWordingById(13050006) + " : " + (count).ToString() + " /" + DataGridItems.Count.ToString();
            }
        }

        /// <summary>
        /// サムネイルコントロールの選択状態を消す。
        /// </summary>
        /// <param name="isClear"></param>
        public void InitSelectedCheckBoxList(bool isClear)
        {
            // With isClear false, the selection is kept and only the button states are recomputed
            // from it.
            if (isClear)
            {
                SelectThumnailIDList.Clear();
            }
            SetBtnCtrlByThumb();
        }

        /// <summary>
        /// ズーム画面の再生ボタンのコントロール
        /// </summary>
        public void SetBtnCtrlByThumb()
        {
            // Two or more selected thumbnails enable delete only, exactly one enables delete and
            // restore, and none enables neither.
            if (SelectThumnailIDList.Count > 1)
            {
                IsDeleteBtnEnable = true;
                IsRestoreBtnEnable = false;
            }
            else if (SelectThumnailIDList.Count == 1)
            {
                IsDeleteBtnEnable = true;
                IsRestoreBtnEnable = true;
            }
            else
            {
                IsDeleteBtnEnable = false;
                IsRestoreBtnEnable = false;
            }
        }

        /// <summary>
        /// 対象のデバイスのスタート
        /// </summary>
        /// <param name="targetNum"></param>
        public void DataGridScroll(int targetNum)
        {
            // The flag is raised only around the assignment, so DeviceDataGridSelectionChanged
            // ignores selection changes caused by the scroll to targetNum.
            IsDisableDataGridSelectEvent = true;
            ScrollViewToDeviceId = targetNum;
            IsDisableDataGridSelectEvent = false;
        }

        /// <summary>
        /// サムネイル表示データを指定ページに更新する。
        /// </summary>
        /// <param name="isRight"></param>
        /// <param name="PageStartIndex"></param>
        /// <param name="isFlip"></param>
        public void FlipPageUpdate(bool isRight, ref int PageStartIndex, bool isFlip = true)
        {
            // Cleared first, so an early return leaves the scratch list empty and
            // PageThumblDataList unchanged.
            pageThumblDataList_t.Clear();
            // With no thumbnails, PageStartIndex is left as it was; the modulo below would
            // otherwise divide by zero.
            if (DispThumblDataList.Count == 0) return;
            // A flip moves the start by one page of DrawImageNum thumbnails forward or back; with
            // isFlip false, the given start is only normalised.
            if (isFlip)
            {
                if (isRight)
                    PageStartIndex = PageStartIndex + DrawImageNum;
                else
                    PageStartIndex = PageStartIndex - DrawImageNum;
            }
            // When every thumbnail fits on one page, the start is pinned to 0 whatever the flip
            // direction.
            if (DispThumblDataList.Count <= DrawImageNum)
            {
                PageStartIndex = 0;
            }
            // Wraps around the thumbnail list. With 10 thumbnails and DrawImageNum 4, a right flip
            // from 8 gives 12, and 12 % 10 = 2.
            PageStartIndex = PageStartIndex % DispThumblDataList.Count;
            // C# keeps the sign of the dividend in %, so a left flip from 0 gives -4 % 10 = -4,
            // which is moved into range as 10 + (-4) = 6.
            if (PageStartIndex < 0)
            {
                PageStartIndex = DispThumblDataList.Count + PageStartIndex;
            }
            // Takes StaticThumbailViewItemCount consecutive thumbnails, wrapping past the end, so
            // with fewer thumbnails than that the same ones repeat; for 3 thumbnails starting at 2
            // the order is 2, 0, 1, 2 and so on.
            for (int ThumblNo = PageStartIndex, max = ThumblNo + CommonData.StaticThumbailViewItemCount; ThumblNo < max; ThumblNo++)
            {
                pageThumblDataList_t.Add(DispThumblDataList[(ThumblNo) % DispThumblDataList.Count]);
            }
            // Only as many entries as PageThumblDataList already holds are overwritten, so its
            // length never changes here.
            for (int ImageNo = 0, maxImageNo = Math.Min(pageThumblDataList_t.Count, PageThumblDataList.Count); ImageNo < maxImageNo; ImageNo++)
            {
                PageThumblDataList[ImageNo] = pageThumblDataList_t[ImageNo];
            }
        }

        /// <summary>
        /// 画像ズームコマンド処理
        /// </summary>
        /// <param name="obj"></param>
        public async void ImageZoomCommandProcess(object obj)
        {
            // Anything other than a ThumbnailControl is ignored.
            ThumbnailControl tc = obj as ThumbnailControl;
            if (tc == null)
            {
                return;
            }
            // Index is the row in DataGridItems and No is the thumbnail number, 0 for
            // single-channel cameras and 1 to n for multi-channel ones.
            int Index = tc.ThumbnailModelData.Index;
            int No = tc.ThumbnailModelData.No;


            // Thumbnails that are not of icon type open a preview; icon-type thumbnails open the
            // external settings tool.
            if (!tc.IsIconType)
            {
                await Task.Delay(100);
                ImagePreview.ImagePreviewViewModel imagePreviewViewModel = _container.Get<ImagePreview.ImagePreviewViewModel>();
                imagePreviewViewModel.WindowTitle = DataGridItems[Index].Ip + "/" + DataGridItems[Index].MacAddress +
                    "/" + DataGridItems[Index].CameraName;
                imagePreviewViewModel.NoTitle = "No." + (Index + 1).ToString() + "/" + imagePreviewViewModel.WindowTitle;
                // Shifts No back to a 0-based channel index: No 3 of a multi-channel camera
                // becomes 2, and No 0 of a single camera stays 0.
                int no = DataGridItems[Index].CameraCount <= 1 ? No : No - 1;
                imagePreviewViewModel.ThumbnailImageSource = GetImageSource(DataGridItems[Index], no);
                // The preview data is published before ShowDialog, because the modal call does not
                // return until the preview closes.
                _eventAggregator.Publish(new ImagePreviewDataEvent() { Camera = DataGridItems[Index], No = no ,ThumbnailControl = tc});
                _windowManager.ShowDialog(imagePreviewViewModel, this);
            }
            else
            {
                // The progress dialog opens first, and the tool is launched with the raw No, which
                // CreateGarsaVikConfigurationToolStartUpClass maps to a channel.
                // OpenGarsaVikConfigurationToolProcess is not awaited, so this method ends while
                // the launch is still running.
                OpenProgress();
                await Task.Delay(100);
                var garsavikInfo = CreateGarsaVikConfigurationToolStartUpClass(Index, No);
                OpenGarsaVikConfigurationToolProcess(garsavikInfo);
            }
        }

        /// <summary>
        /// 空のサムネイルデータリストを作る。
        /// </summary>
        /// <returns></returns>
        private ThumbnailModel BlankThumbnailData()
        {
            // ID -1 matches no row index, and IsReadOnly marks the entry as a placeholder.
            return new ThumbnailModel()
            {
                ID = -1,
                ImgDateTimeStr = string.Empty,
                ToolTip = "Update Time --:--:--",
                IsReadOnly = true
            };
        }

        /// <summary>
        /// DeviceMenuボタン変更処理
        /// </summary>
        /// <param name="number"></param>
        private void DeviceMenuChanged(int number)
        {
            // Menu index 0 selects the all-devices view, and every other index selects the
            // errors-only view.
            switch (number)
            {
                case 0:
                    DeviceMenuState = true;
                    break;
                default:
                    DeviceMenuState = false;
                    break;

            }
            // The grid's sort is cleared as on a login, so the rebuilt rows and thumbnails keep one order.
            ShellView.CustomDataGrid.Items.SortDescriptions.Clear();
            foreach (DataGridColumn item in ShellView.CustomDataGrid.Columns)
            {
                item.SortDirection = null;
            }
            // Rebuilt without the option-change flag, so error messages keep their current
            // language.
            UpdateDeviceAndThumblDataList();
        }

        /// <summary>
        /// Devicelistの選択アイテム変更
        /// </summary>
        public void DeviceDataGridSelectionChanged()
        {
            // Selection changes made by this class itself are ignored here.
            if (IsDisableDataGridSelectEvent) return;
            if (DeviceDataGridSelectItem != null)
            {
                // The row index is recovered from the Guid set by CreateDispThumblData; for
                // example 2N+4 modulo N gives row 4.
                int targetIndex = Convert.ToInt32(DeviceDataGridSelectItem.Guid) % CommonData.ThumbailImageNo;
                // The thumbnail list scrolls to the row only when the row has a Guid.
                if (!string.IsNullOrEmpty(DeviceDataGridSelectItem.Guid))
                {
                    ThumbnailScroll(targetIndex);
                }
                // Flipping the value raises a change notification whatever it was before, which is
                // all the view needs.
                ThumbnailScrollChangedFlag = !ThumbnailScrollChangedFlag;
                // The grid is scrolled to the same row with selection events suppressed, so this
                // handler does not run again because of its own scroll.
                IsDisableDataGridSelectEvent = true;
                ScrollViewToDeviceId = targetIndex;
                IsDisableDataGridSelectEvent = false;
            }
        }

        /// <summary>
        /// IPro設定ダイアログのStartupクラスを作成する。
        /// </summary>
        /// <param name="Index"></param>
        /// <param name="No"></param>
        /// <returns></returns>
        private GarsaVikConfigurationToolStartUpClass CreateGarsaVikConfigurationToolStartUpClass(int Index, int No)
        {
            // Collects everything the external tool needs for one camera and channel;
            // OpenGarsaVikConfigurationToolProcess serialises the result into the tool's command
            // line.
            GarsaVikConfigurationToolStartUpClass garsavikInfo = new GarsaVikConfigurationToolStartUpClass();
            WPFLantedorCamera camera = DataGridItems[Index];
            // The tool receives the 1-based row number as text.
            garsavikInfo.No = (Index + 1).ToString();
            // Thumbnail No 0 (single-channel camera) becomes channel 1, and multi-channel No k
            // stays channel k.
            garsavikInfo.ChannelNo = (No == 0) ? 1 : No;
            garsavikInfo.IpAddress = camera.Ip;
            garsavikInfo.Model = camera.Model;
            garsavikInfo.MacAddress = camera.MacAddress;
            garsavikInfo.Title = camera.CameraName;
            garsavikInfo.Version = camera.FirmwareVersion;
            garsavikInfo.UserName = camera.UserName;
            garsavikInfo.Password = camera.Password;
            // iProツールフォントの反映
            garsavikInfo.FontName = "Yu Gothic UI";
            // Fixed font size and tool tip delay, not taken from the options.
            garsavikInfo.FontSize = 14;
            garsavikInfo.ToolTipDisplayTime = 4750;
            garsavikInfo.Image = "";
            // The option file is read once for each field below; Language and ThemeColor must
            // parse as integers, or int.Parse throws.
            garsavikInfo.OptionDataClass = new OptionDataClass()
            {
                FontSizeType = 1,
                PingCheck = false,
                OutputDirPath = CommonFunction.OptionInstace.ReadOptionFile().OutputPath,
                Language = int.Parse(CommonFunction.OptionInstace.ReadOptionFile().Language),
                ThemeColor = int.Parse(CommonFunction.OptionInstace.ReadOptionFile().ThemeColor),
                SelIpAddr = "127.0.0.1"
            };
            // The encryption flag is sent as 1 or 0.
            garsavikInfo.EncryptState = camera.EncryptImage ? 1 : 0;
            garsavikInfo.HttpPort = camera.Port;
            garsavikInfo.HttpsState = camera.IsHttps;
            // The main window's state, position and size are passed along with the camera data.
            garsavikInfo.IsOwnerWindowMaximized = ControlAttachProperty.Mainview.WindowState == WindowState.Maximized;
            garsavikInfo.OwnerWindowTop = ControlAttachProperty.Mainview.Top;
            garsavikInfo.OwnerWindowLeft = ControlAttachProperty.Mainview.Left;
            garsavikInfo.OwnerWindowWidth = ControlAttachProperty.Mainview.ActualWidth;
            garsavikInfo.OwnerWindowHeight = ControlAttachProperty.Mainview.ActualHeight;
            // An empty camera type is not filtered out here; the callers test for it before
            // launching the tool.
            garsavikInfo.CameraType = CommonFunction.OptionInstace.GetCameraTypeByWPFLantedorCamera(camera);
            return garsavikInfo;
        }

        /// <summary>
        /// IPro設定ダイアログを開ける。
        /// </summary>
        /// <param name="garsavikInfo"></param>
        private async void OpenGarsaVikConfigurationToolProcess(GarsaVikConfigurationToolStartUpClass garsavikInfo)
        {
            // Options and menu stay disabled while any settings tool is tracked. They are
            // re-enabled when the tracking dictionary is empty: after a launch that tracked no
            // tool (missing tool, no window, failure), or when the last tracked tool closes.
            IsOptionCanUsed = false;
            // Both are set before anything else, so they are already disabled while the progress
            // dialog is up.
            IsMenuCanUsed = false;
            // Records whether this call took the launch flag, so the finally block clears only a
            // flag it set itself.
            bool isLaunchFlagTaken = false;

            try
            {

                // The tool is expected under an ICT folder next to the application; if the file is
                // absent, nothing is launched and the finally block re-enables options and menu.
                string destFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ICT");
                destFile = Path.Combine(destFile, GarsaVikAdvancedSettings);
                if (File.Exists(destFile))
                {
                    System.Diagnostics.ProcessStartInfo processStartInfo = new ProcessStartInfo(destFile);

                    // The startup object is serialised to binary, then Base64-encoded, then
                    // URL-encoded so that '+', '/' and '=' survive as one quoted argument; for
                    // example Base64 "QQ==" becomes "QQ%3d%3d".
                    StringBuilder sb = new StringBuilder();
                    sb.Append("\"");
                    sb.Append(HttpUtility.UrlEncode(Convert.ToBase64String(SerializeHelper.SerializeToBinary(garsavikInfo))));
                    sb.Append("\"");
                    processStartInfo.Arguments = sb.ToString();

                    // This flag allows only one launch at a time. A second request while a launch
                    // is in progress is dropped rather than queued, and the finally block of the
                    // launch that took the flag clears it.
                    if (!this.garsaVikAdvancedSettingsShowing)
                    {
                        garsaVikAdvancedSettingsShowing = true;
                        isLaunchFlagTaken = true;
                        Process exeProcess = null;

                        // The MAC address is the key in both the tracking dictionary and the
                        // shared memory names.
                        var swithMac = garsavikInfo.MacAddress;
                        var macExistFlag = false;
                        var processExistFlag = false;

                        // Both checks run on the UI thread before the worker starts. macExistFlag
                        // means some channel of this MAC is tracked, and processExistFlag means
                        // this exact channel is.
                        if (this._dGarsaVikAdvancedSettingsDic.ContainsKey(swithMac))
                        {
                            macExistFlag = true;
                            if (this._dGarsaVikAdvancedSettingsDic[swithMac].ContainsKey(garsavikInfo.ChannelNo))
                            {
                                processExistFlag = true;
                            }
                        }

                        // Process start and the waits run off the UI thread; exeProcess is
                        // assigned inside and read after the await.
                        await Task.Run(() =>
                        {
                            // An already tracked channel is not started again; its window is
                            // brought forward further below instead.
                            if (!processExistFlag)
                            {
                                exeProcess = System.Diagnostics.Process.Start(processStartInfo);
                                // Holds the channel-to-process map that is shared with the tools
                                // of this MAC through the mapped block.
                                CameraMemoryData cameraMemoryData = new CameraMemoryData();
                                if (macExistFlag)
                                {
                                    // A later tool for a known MAC reads the existing map under a
                                    // global named mutex keyed by the MAC plus STR_MEMORY_KEY.
                                    var mutex = CommonFunc.LockGlobalMutex(swithMac + Consts.STR_MEMORY_KEY);
                                    try
                                    {
                                        cameraMemoryData.ReadData(_memoryMappedFile[swithMac]);
                                    }
                                    finally
                                    {
                                        CommonFunc.ReleaseLockGlobalMutex(mutex);
                                    }
                                }
                                else
                                {
                                    // The first tool for a MAC creates both the channel-to-process
                                    // block and a separate close-flag block, which is initialised
                                    // to "0". Later tools for the same MAC only read and extend
                                    // the existing block. The handles are added on the UI thread,
                                    // where a closing tool removes its MAC's handles.
                                    Execute.OnUIThread(() =>
                                    {
                                        this._memoryMappedFile.Add(swithMac, 
                                            CommonFunc.CreateOrOpenMemory(swithMac + Consts.STR_MEMORY_KEY, 
                                                                       cameraMemoryData.TotalSize));
                                        this._memoryMappedFileClose.Add(garsavikInfo.MacAddress,
                                            CommonFunc.CreateOrOpenMemory(garsavikInfo.MacAddress + Consts.STR_MEMORY_CLOSE_KEY,
                                                                       "0".Length));
                                    });
                                    // OnUIThread waits for the dispatched action when called from
                                    // this worker, so the close block exists by the time "0" is
                                    // written to it.
                                    CommonFunc.SaveDataToMemory(this._memoryMappedFileClose[garsavikInfo.MacAddress], "0",
                                        garsavikInfo.MacAddress + Consts.STR_MEMORY_CLOSE_KEY);
                                }
                                // The new process id is added under its channel and the whole map
                                // is written back to the MAC's block.
                                cameraMemoryData.ChannelIdDic.Add((CameraChannelNoT)garsavikInfo.ChannelNo, exeProcess.Id);
                                cameraMemoryData.SaveData(_memoryMappedFile[swithMac]);
                                // Waits until the tool's message loop is idle, so that
                                // MainWindowHandle can be read after the await.
                                exeProcess.WaitForInputIdle();
                                // Acquiring the named mutex and releasing it at once holds this
                                // worker until any current holder of that name lets go. Errors are
                                // ignored, and the finally block waits and releases once more only
                                // when the handle was not yet disposed.
                                Mutex mut = null;
                                try
                                {
                                    mut = new Mutex(false, "garsaVikAdvancedSettingsMutex");
                                    mut.WaitOne();
                                    mut.ReleaseMutex();
                                    mut.Dispose();
                                    mut = null;
                                }
                                catch { }
                                finally
                                {
                                    if (mut != null)
                                    {
                                        mut.WaitOne();
                                        mut.ReleaseMutex();
                                        mut.Dispose();
                                        mut = null;
                                    }
                                }

                            }
                        });
                        // The progress dialog is closed as soon as the worker is done, before the
                        // new tool window is activated.
                        CloseProgress();

                        // exeProcess stays null when the channel was already tracked, because no
                        // new process was started.
                        if (exeProcess != null)
                        {
                            // Only a tool that shows a main window is activated and tracked under
                            // its MAC and channel.
                            IntPtr mainWindowHandle = exeProcess.MainWindowHandle;
                            if (mainWindowHandle != IntPtr.Zero)
                            {

                                SwitchToThisWindow(mainWindowHandle, true);
                                if(_dGarsaVikAdvancedSettingsDic.ContainsKey(garsavikInfo.MacAddress))
                                {
                                    _dGarsaVikAdvancedSettingsDic[garsavikInfo.MacAddress].Add(garsavikInfo.ChannelNo, exeProcess);
                                }
                                else
                                {
                                    var inner = new Dictionary<int, Process>();
                                    inner.Add(garsavikInfo.ChannelNo, exeProcess);
                                    _dGarsaVikAdvancedSettingsDic.Add(garsavikInfo.MacAddress, inner);
                                }
                                CamSettingRestHome(false);
                                // EnableRaisingEvents must be set for Exited to fire. Exited comes on
                                // a pool thread, so the handler runs on the UI thread, which owns the
                                // tracking state, and removes this channel from it.
                                exeProcess.EnableRaisingEvents = true;
                                exeProcess.Exited += (sender, e) => Execute.OnUIThread(() => GarsaVikAdvancedSettingsProcess_Exited(sender, e));
                            }
                            else
                            {
                                // When the started tool has no main window, this branch looks for
                                // this channel in the tracking dictionary; if it is there, it is
                                // removed, and either the MAC's entry and both mapped-file handles
                                // go, or the channel is removed from the shared map under the
                                // MAC's mutex.
                                if (_memoryMappedFile != null && _memoryMappedFile.ContainsKey(garsavikInfo.MacAddress))
                                {
                                    var inner = _dGarsaVikAdvancedSettingsDic[garsavikInfo.MacAddress];
                                    if (inner.ContainsKey(garsavikInfo.ChannelNo))
                                    {
                                        inner.Remove(garsavikInfo.ChannelNo);
                                        // Last channel of this MAC: the MAC entry is dropped and
                                        // both mapped-file handles are disposed and removed.
                                        if (inner.Count == 0)
                                        {
                                            this._dGarsaVikAdvancedSettingsDic.Remove(garsavikInfo.MacAddress);
                                            if (_memoryMappedFile.ContainsKey(garsavikInfo.MacAddress))
                                            {
                                                this._memoryMappedFile[garsavikInfo.MacAddress].Dispose();
                                                this._memoryMappedFile.Remove(garsavikInfo.MacAddress);
                                            }
                                            if (_memoryMappedFileClose.ContainsKey(garsavikInfo.MacAddress))
                                            {
                                                this._memoryMappedFileClose[garsavikInfo.MacAddress].Dispose();
                                                this._memoryMappedFileClose.Remove(garsavikInfo.MacAddress);
                                            }
                                        }
                                        else
                                        {
                                            // Other channels of the MAC remain, so only this
                                            // channel's entry is removed from the shared map,
                                            // under the same global mutex used for reading it.
                                            var cameraMemoryData = new CameraMemoryData();
                                            var mutex2 = CommonFunc.LockGlobalMutex(swithMac + Consts.STR_MEMORY_KEY);
                                            try
                                            {
                                                cameraMemoryData.ReadData(_memoryMappedFile[garsavikInfo.MacAddress]);
                                                var channelNo = (CameraChannelNoT)garsavikInfo.ChannelNo;
                                                if (cameraMemoryData.ChannelIdDic.ContainsKey(channelNo))
                                                {
                                                    cameraMemoryData.ChannelIdDic.Remove(channelNo);
                                                }
                                                cameraMemoryData.SaveData(_memoryMappedFile[garsavikInfo.MacAddress]);
                                            }
                                            finally
                                            {
                                                CommonFunc.ReleaseLockGlobalMutex(mutex2);
                                            }
                                        }
                                    }
                                }
                            }
                            if (_dGarsaVikAdvancedSettingsDic.Count > 0)
                            {
                                CamSettingRestHome(false);
                            }
                            else
                            {
                                CamSettingRestHome(true);
                            }
                        }
                        // A channel that was already tracked has its existing tool window brought
                        // forward by process id.
                        if (macExistFlag && processExistFlag)
                        {

                            var settingProcess = this._dGarsaVikAdvancedSettingsDic[swithMac][garsavikInfo.ChannelNo];
                            SwitchToThisGarsaVikSettingWindow(settingProcess.Id);
                        }
                    }
                }
            }
            catch (Exception)
            {

                // On any exception, this MAC and channel are removed from the tracking state, and
                // options and menu come back once nothing is tracked.
                ClearGarsaVikAdvancedSettingsDicMemory(garsavikInfo.MacAddress, garsavikInfo.ChannelNo);
            }
            finally
            {

                // The progress dialog is closed again after a short delay, in case the close event
                // published earlier came before the dialog was shown.
                await Task.Delay(100);
                CloseProgress();
                // The flag is cleared only by the call that set it, so a request that was dropped
                // does not release a launch still in progress.
                if (isLaunchFlagTaken)
                {
                    this.garsaVikAdvancedSettingsShowing = false;
                }
                // While another launch holds the flag, that launch gives options and menu back.
                if (_dGarsaVikAdvancedSettingsDic.Count <= 0 && !this.garsaVikAdvancedSettingsShowing)
                {
                    IsOptionCanUsed = true;
                    IsMenuCanUsed = true;
                }
            }
        }

        /// <summary>
        /// iProプロセスの強制復帰。
        /// </summary>
        /// <param name="processId"></param>
        private void SwitchToThisGarsaVikSettingWindow(int processId)
        {

            // Looks the tool up by process name and id; when that process has already exited,
            // nothing is activated.
            Process settingProcess = Process.GetProcessesByName("garsaVikAdvancedSettings").FirstOrDefault(item => item.Id == processId);
            if (settingProcess != null)
            {
                SwitchToThisWindow(settingProcess.MainWindowHandle, true);
            }
        }

        /// <summary>
        /// iPro設定画面クローズイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void GarsaVikAdvancedSettingsProcess_Exited(object sender, EventArgs e)
        {
            // Scans every MAC for the exited process to find its MAC and channel. If it is not
            // found, mac stays null and channelNo 0, and the clear below only recomputes the
            // option and menu state.
            string mac = null;
            int channelNo = 0;
            foreach (var macKey in this._dGarsaVikAdvancedSettingsDic.Keys)
            {
                if (this._dGarsaVikAdvancedSettingsDic[macKey].ContainsValue((Process)sender))
                {
                    var item = this._dGarsaVikAdvancedSettingsDic[macKey].FirstOrDefault
                        (entry => entry.Value == (Process)sender);
                    mac = macKey;
                    channelNo = item.Key;
                }
            }
            ClearGarsaVikAdvancedSettingsDicMemory(mac, channelNo);
        }

        /// <summary>
        /// MacAddressとChannelNoを使用して。
        /// _dGarsaVikAdvancedSettingsDicをキアする。
        /// </summary>
        /// <param name="mac"></param>
        /// <param name="channelNo"></param>
        private void ClearGarsaVikAdvancedSettingsDicMemory(string mac, int channelNo)
        {
            // Removes the channel from the MAC's tracking entry; a null or unknown MAC skips
            // straight to the shared-memory and state checks below.
            if (!string.IsNullOrEmpty(mac) && this._dGarsaVikAdvancedSettingsDic.ContainsKey(mac))
            {
                if (this._dGarsaVikAdvancedSettingsDic[mac].ContainsKey(channelNo))
                {
                    this._dGarsaVikAdvancedSettingsDic[mac].Remove(channelNo);
                }
                // Channels of this MAC remain, so the closed channel is only removed from the
                // shared map, read and written under the MAC's global mutex.
                if (this._dGarsaVikAdvancedSettingsDic[mac].Count > 0)
                {
                    CameraMemoryData cameraMemoryData = new CameraMemoryData();
                    Mutex mutex = CommonFunc.LockGlobalMutex(mac + Consts.STR_MEMORY_KEY);
                    try
                    {
                        cameraMemoryData.ReadData(_memoryMappedFile[mac]);
                        var channelNoKey = (CameraChannelNoT)channelNo;
                        if (cameraMemoryData.ChannelIdDic.ContainsKey(channelNoKey))
                        {
                            cameraMemoryData.ChannelIdDic.Remove(channelNoKey);
                        }
                        cameraMemoryData.SaveData(_memoryMappedFile[mac]);
                    }
                    finally
                    {
                        if (mutex != null)
                        {
                            CommonFunc.ReleaseLockGlobalMutex(mutex);
                        }
                    }
                }
                else
                {
                    // The last channel of this MAC is gone, so its entry is removed and the handle
                    // disposal below applies.
                    this._dGarsaVikAdvancedSettingsDic.Remove(mac);
                }
            }
            // The mapped-file handles for this MAC are removed once no channel of the MAC is
            // tracked any more; the remaining channels still read and write the block.
            if (mac != null && !this._dGarsaVikAdvancedSettingsDic.ContainsKey(mac) && this._memoryMappedFile.ContainsKey(mac))
            {
                this._memoryMappedFile[mac].Dispose();
                this._memoryMappedFile.Remove(mac);
            }
            if (mac != null && !this._dGarsaVikAdvancedSettingsDic.ContainsKey(mac) && _memoryMappedFileClose.ContainsKey(mac))
            {
                this._memoryMappedFileClose[mac].Dispose();
                this._memoryMappedFileClose.Remove(mac);
            }
            if (_dGarsaVikAdvancedSettingsDic.Count > 0)
            {
                CamSettingRestHome(false);
            }
            else
            {
                CamSettingRestHome(true);
            }
            // Options and menu come back only when no tool of any MAC is tracked.
            if(_dGarsaVikAdvancedSettingsDic.Count <= 0)
            {
                IsOptionCanUsed = true;
                IsMenuCanUsed = true;
            }
        }

        /// <summary>
        /// カメラ設定情報の初期化
        /// </summary>
        private void CamSettingRestHome(bool isRest)
        {
        }

        /// <summary>
        /// サムネイルコントロールのコンテキストメニューのプレビューダウンイベント処理。
        /// </summary>
        public async void ContextMenuPreviewMouseDown()
        {
            // Acts on the grid's selected camera; with no selected row nothing happens.
            WPFLantedorCamera selectCamera = DeviceDataGridSelectItem;
            if (selectCamera == null)
            {
                return;
            }
            // The first thumbnail number of the camera: 0 for a single-channel camera, 1 for a
            // multi-channel one.
            int firstThumbnailNo = selectCamera.CameraCount <= 1 ? 0 : 1;
            // The settings tool opens only for a camera whose login succeeded and whose camera
            // type is known; any other camera gets a preview.
            bool isOpenGarsaVikSettingDialog = selectCamera.LoginResult == LoginResultEnum.OK;
            if (CommonFunction.OptionInstace.GetCameraTypeByWPFLantedorCamera(selectCamera).Equals(""))
            {
                isOpenGarsaVikSettingDialog = false;
            }
            if (!isOpenGarsaVikSettingDialog)
            {
                // The preview uses the thumbnail number currently selected in the thumbnail view,
                // shifted to a 0-based channel as in ImageZoomCommandProcess.
                int No = ThumbnailViewControl.SelectThumbnailControlNo;
                ImagePreview.ImagePreviewViewModel imagePreviewViewModel = _container.Get<ImagePreview.ImagePreviewViewModel>();
                imagePreviewViewModel.WindowTitle = selectCamera.Ip + "/" + selectCamera.MacAddress + "/" +
                    selectCamera.CameraName;
                imagePreviewViewModel.NoTitle = "No." + (selectCamera.Index + 1).ToString() + "/" + imagePreviewViewModel.WindowTitle;
                int no = selectCamera.CameraCount <= 1 ? No : No - 1;
                imagePreviewViewModel.ThumbnailImageSource = GetImageSource(selectCamera, no);
                _eventAggregator.Publish(new ImagePreviewDataEvent() 
                { 
                    Camera = selectCamera, 
                    No = no,
                    ThumbnailControl = ThumbnailViewControl.SelectThumbnailControl
                });
                // No owner window is passed here, unlike the preview opened from a thumbnail.
                _windowManager.ShowDialog(imagePreviewViewModel);
            }
            else
            {
                OpenProgress();
                await Task.Delay(100);
                // For a single-channel camera the Guid is 0·N plus the row, which is the row
                // itself; for a multi-channel camera the modulo removes the channel part, so 3N+4
                // gives row 4. Either way the tool opens on channel 1.
                int Index = firstThumbnailNo == 0 ? Convert.ToInt32(selectCamera.Guid) : Convert.ToInt32(selectCamera.Guid) % CommonData.ThumbailImageNo;
                var garsavikInfo = CreateGarsaVikConfigurationToolStartUpClass(Index, firstThumbnailNo);
                OpenGarsaVikConfigurationToolProcess(garsavikInfo);
            }
        }

        /// <summary>
        /// データグリッドの右クリックの中にパスワード再入力を押すイベント処理
        /// </summary>
        public async void DataGridContextMenuRePasswordMouseDown()
        {
            // The short delay runs before the dialog opens; only visible rows that are selected
            // are passed on.
            await Task.Delay(100);
            // A new collection is built, but it holds the same camera objects as the grid.
            ObservableCollection<WPFLantedorCamera> dataList = new ObservableCollection<WPFLantedorCamera>();
            foreach(var item in DataGridItems)
            {
                if(item.IsSelected == true)
                {
                    dataList.Add(item);
                }
            }
            DetectResultViewModel detectResultViewModel = _container.Get<DetectResultViewModel>();         
            detectResultViewModel.DetectResultData = dataList;
            // ShowModelType false, unlike the login dialog opened from
            // LoginGeneticCameraDataEvent.
            detectResultViewModel.ShowModelType = false;
            _windowManager.ShowDialog(detectResultViewModel, this);
        }

        /// <summary>
        /// シェルウィンドウのクローズ処理。
        /// </summary>
        public void CloseShellWindow(CancelEventArgs e)
        {
            // Events stop first; every path that cancels the close subscribes again, while a close
            // that proceeds leaves this instance unsubscribed.
            _eventAggregator.Unsubscribe(this);

            CustomMessageBoxViewModel customMessageBoxViewModel = null;

            // While any settings tool is tracked, the user only gets a notice and the window stays
            // open.
            if (this._dGarsaVikAdvancedSettingsDic.Count > 0)
            {
                customMessageBoxViewModel = _container.Get<CustomMessageBoxViewModel>();
                customMessageBoxViewModel.MessageBoxWindowTitle = CommonFunction.WordingInstace.GetWordingById(11130047);
                customMessageBoxViewModel.MessageBoxWindowMessage = CommonFunction.WordingInstace.GetWordingById(11150139);
                customMessageBoxViewModel.IsMultiBtn = false;
                customMessageBoxViewModel.IsWarningBox = false;
                _windowManager.ShowDialog(customMessageBoxViewModel, this);
                _eventAggregator.Subscribe(this);
                e.Cancel = true;
                return;
            }
            // No-confirmation path: the flag is set back to true, the login window is shown with
            // its reset flag set, and the close goes on.
            if (!_isShwoCloseMessageBox)
            {
                _isShwoCloseMessageBox = true;
                GeneticLoginWindowViewModel.IsResetShow = true;
                Login.GeneticLoginWindowViewModel loginWindowViewModel =
                    _container.Get<Login.GeneticLoginWindowViewModel>();
                this._windowManager.ShowWindow(loginWindowViewModel);
            }
            else
            {
                customMessageBoxViewModel = _container.Get<CustomMessageBoxViewModel>();
                customMessageBoxViewModel.MessageBoxWindowTitle = CommonFunction.WordingInstace.GetWordingById(11130047);
                customMessageBoxViewModel.MessageBoxWindowMessage = CommonFunction.WordingInstace.GetWordingById(11150122);
                customMessageBoxViewModel.IsMultiBtn = true;
                customMessageBoxViewModel.IsWarningBox = false;
                // Only an explicit false result cancels the close; true, or a dialog closed
                // without a result, lets it proceed.
                bool? result = _windowManager.ShowDialog(customMessageBoxViewModel, this);
                if (result.HasValue)
                {
                    if (result.Value == false)
                    {
                        _eventAggregator.Subscribe(this);
                        e.Cancel = true;
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// データグリッドのLoadRowイベント処理
        /// </summary>
        /// <param name="e"></param>
        public void LoadingRow(DataGridRowEventArgs e)
        {
            // The row header shows the 1-based position of the row as centred text.
            TextBlock t = new TextBlock();
            t.HorizontalAlignment = HorizontalAlignment.Stretch;
            t.Width = Double.NaN;
            t.Margin = new Thickness(5, 0, 0, 0);
            t.Padding = new Thickness(0);
            t.TextAlignment = TextAlignment.Center;
            t.Text = (e.Row.GetIndex() + 1).ToString();
            e.Row.Header = t;
        }

        /// <summary>
        /// サムネイルつデータグリッドのスクロール
        /// </summary>
        /// <param name="targetIndex"></param>
        public void ThumbnailScroll(int targetIndex)
        {
            // Sets the highlight, then finds where the row's thumbnails begin in the flat list. A
            // single-channel row uses its only thumbnail, and a multi-channel row uses the one
            // with No 1. Example: row 0 single at position 0 and row 1 with three channels at
            // positions 1 to 3; a target of 1 gives start 1. If no thumbnail matches, the start is
            // left as it was.
            SelectThumbnailID = targetIndex;
            for (int i = 0; i < DispThumblDataList.Count; i++)
            {
                if (DispThumblDataList[i].ID == targetIndex)
                {
                    if (DispThumblDataList[i].IsMulti)
                    {
                        if (DispThumblDataList[i].No == 1)
                        {
                            StartDispThumblDataIndex = i;
                        }
                    }
                    else
                    {
                        StartDispThumblDataIndex = i;
                    }
                }
            }
            // The flip forces the view to redraw from StartDispThumblDataIndex.
            ScrollChangeEventFlg = !ScrollChangeEventFlg;
        }

        /// <summary>
        /// マニュアル開く処理。
        /// </summary>
        public void OpenManual()
        {
            // Only a failed open shows the error dialog.
            bool isOpenManual = CommonFunction.ManualInstance.OpenManual();
            if (!isOpenManual)
            {
                CustomMessageBoxViewModel customMessageBoxViewModel = null;
                customMessageBoxViewModel = _container.Get<CustomMessageBoxViewModel>();
                customMessageBoxViewModel.MessageBoxWindowTitle = CommonFunction.
                    WordingInstace.GetWordingById(13300007);
                customMessageBoxViewModel.MessageBoxWindowMessage = CommonFunction.
                    WordingInstace.GetWordingById(13300008);
                customMessageBoxViewModel.OKStr = CommonFunction.
                    WordingInstace.GetWordingById(11140001);
                _windowManager.ShowDialog(customMessageBoxViewModel, this);
            }
        }

        /// <summary>
        /// Sortのイベント処理。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        public void DataGridSorted(object sender, RoutedEventArgs args)
        {
            // After a sort the shown thumbnails start from the first one again.
            StartDispThumblDataIndex = 0;
            CustomDataGrid c = (CustomDataGrid)sender;
            // The selected row before rebuilding; -1 means none.
            int targetIndex = c.SelectedIndex;

            ItemCollection l = c.Items;

            // DataGridItems is refilled in the grid's sorted view order, so row indices, Guids and
            // thumbnails follow the new order.
            DataGridItems.Clear();

            for (int index = 0; index < l.Count; index++)
            {
                DataGridItems.Add((WPFLantedorCamera)l[index]);
            }
           
            // Thumbnails are rebuilt in place at the same flat positions, reusing the models; the
            // number of rows is unchanged, so no entries are added or dropped.
            var cameraCount = 0;
            for (int i = 0; i < DataGridItems.Count; i++)
            {
                var max  = (DataGridItems[i].CameraCount <= 0 ? 1 : DataGridItems[i].CameraCount);
                for (int j = 0; j < max; j++)
                {
                    CreateDispThumblData(i, j, cameraCount);
                    cameraCount++;
                }
            }

            // An empty grid has no row to select again.
            if (DataGridItems.Count == 0)
            {
                return;
            }
            // With no selection, the first row is used.
            targetIndex = targetIndex < 0 ? 0 : targetIndex;
            var data = DataGridItems[targetIndex];
            if (data != null)
            {
                // CreateDispThumblData has just rewritten the Guid with the row's new position, so
                // this yields targetIndex itself, and that row's thumbnail becomes the only
                // selected one.
                sortComplatedTargetId = Convert.ToInt32(data.Guid) % CommonData.ThumbailImageNo;
                SelectThumbnailID = sortComplatedTargetId;
                SelectThumnailIDList.Clear();
                SelectThumnailIDList.Add(sortComplatedTargetId);
                ScrollChangeEventFlg = !ScrollChangeEventFlg;
            }
            // The row is selected again with selection events suppressed, so
            // DeviceDataGridSelectionChanged does not scroll a second time.
            IsDisableDataGridSelectEvent = true;
            c.SelectedIndex = targetIndex;
            IsDisableDataGridSelectEvent = false;
        }

    }
}
