/*
 * Drives the dialog that lists detected cameras and collects one user name and password used to
 * log in to all of them. When the view loads, it fills every label from the wording table, shows
 * the camera count and restores saved credentials from the database; the caller must set
 * DetectResultData before that, because the count is read from it. Editing UserName or Password
 * recomputes IsLoginEnable, which is true only while both are non-empty. Starting the update saves
 * or deletes the stored credentials according to IsLoginDataSaved, closes this dialog and opens
 * UpdateResultViewModel with the same camera collection, credentials and ShowModelType;
 * CloseWindow applies the same save-or-delete rule without opening anything.
 */
using Plugin.Common;
using Plugin.Message;
using Plugin.Model;
using StyletIoC;
using Stylet;
using System.Collections.ObjectModel;
using System.Windows;


namespace Plugin.Pages.Detect {
    /// <summary>
    /// A Stylet Screen, so OnViewLoaded and RequestClose come from the framework's screen
    /// lifecycle.
    /// </summary>
    public class DetectResultViewModel : Screen
    {
        /// <summary>
        /// Used only to resolve a new UpdateResultViewModel when the update starts.
        /// </summary>
        private readonly IContainer _container;
        /// <summary>
        /// Shows the next dialog with this screen as its owner.
        /// </summary>
        private readonly IWindowManager _windowManager;
        private readonly IEventAggregator _eventAggregator;

        #region  data/property

        /// <summary>
        /// Holds the collection reference the caller assigns. The same instance is passed on to the
        /// update dialog, so login results written there appear in this list too.
        /// </summary>
        private ObservableCollection<WPFLantedorCamera> detectResultData;

        public ObservableCollection<WPFLantedorCamera> DetectResultData
        {
            get
            {
                return detectResultData;
            }
            set
            {
                detectResultData = value;
                this.NotifyOfPropertyChange("DetectResultData");
            }
        }

        /// <summary>
        /// 検出結果タイトル
        /// </summary>
        private string _detectResultTitle = string.Empty;
        public string DetectResultTitle
        {
            get { return _detectResultTitle; }
            set
            {
                _detectResultTitle = value;
                this.NotifyOfPropertyChange("DetectResultTitle");
            }
        }

        /// <summary>
        /// ユーザ名とパスワード入力のタイトル
        /// </summary>
        private string _detectResultInputTitle = string.Empty;
        public string DetectResultInputTitle
        {
            get { return _detectResultInputTitle; }
            set
            {
                _detectResultInputTitle = value;
                this.NotifyOfPropertyChange("DetectResultInputTitle");
            }
        }

        /// <summary>
        /// A public field passed unchanged to the update dialog. There, false resets each camera's
        /// LoginResult to Wait before the logins run, and true keeps earlier results.
        /// </summary>
        public bool ShowModelType = true;

        /// <summary>
        /// 件数のテキスト
        /// </summary>
        private string _detectResultCountText = string.Empty;
        public string DetectResultCountText
        {
            get { return _detectResultCountText; }
            set
            {
                _detectResultCountText = value;
                this.NotifyOfPropertyChange("DetectResultCountText");
            }
        }

        private string _userName;
        /// <summary>
        /// ユーザ名プロパティ
        /// </summary>
        /// <value>ユーザ名</value>
        public string UserName
        {
            get { return _userName; }
            set
            {
                _userName = value;
                // CheckUserDataIsFilled returns true only when both fields are filled, so the start
                // button is enabled only then.
                this.IsLoginEnable = this.CheckUserDataIsFilled();
                // The value and IsLoginEnable are both set before this notification, so a listener
                // reacting to UserName already sees the updated button state.
                this.NotifyOfPropertyChange(() => this.UserName);
            }
        }

        private string _password;
        /// <summary>
        /// パスワードプロパティ
        /// </summary>
        /// <value>パスワード</value>
        public string Password
        {
            get { return _password; }
            set
            {
                _password = value;
                // Same rule as for UserName. For example, user "admin" with an empty password
                // leaves IsLoginEnable false until a password is entered.
                this.IsLoginEnable = this.CheckUserDataIsFilled();
                this.NotifyOfPropertyChange(() => this.Password);
            }
        }

        /// <summary>
        /// Starts false. Only the UserName and Password setters change it, so the start button
        /// stays off until both are typed or restored on load.
        /// </summary>
        private bool _isLoginEnable;
        /// <summary>
        /// ログイン開始ボタン有効プロパティ
        /// </summary>
        /// <value>ログイン開始ボタン有効</value>
        public bool IsLoginEnable
        {
            get { return _isLoginEnable; }
            set
            {
                _isLoginEnable = value;
                this.NotifyOfPropertyChange(() => this.IsLoginEnable);
            }
        }

        /// <summary>
        /// Decides, on start and on close, whether the entered credentials are written to the
        /// database or removed from it. On load it becomes true only when stored credentials were
        /// found.
        /// </summary>
        private bool _isLoginDataSaved;
        /// <summary>
        /// ユーザ名とパスワードを保存するチェック有効プロパティ
        /// </summary>
        /// <value>ユーザ名とパスワードを保存する</value>
        public bool IsLoginDataSaved
        {
            get { return _isLoginDataSaved; }
            set
            {
                _isLoginDataSaved = value;
                this.NotifyOfPropertyChange(() => this.IsLoginDataSaved);
            }
        }

        /// <summary>
        /// This and the following *Str properties hold label text that OnViewLoaded fills once from
        /// the wording table. Until then they are empty or null.
        /// </summary>
        private string _windowTitleStr = string.Empty;
        /// <summary>
        /// [検出結果]ウィンドウのタイトルのプロパティ
        /// </summary>
        /// <value>[検出結果]ウィンドウのタイトル</value>
        public string WindowTitleStr
        {
            get { return _windowTitleStr; }
            set
            {
                _windowTitleStr = value;
                this.NotifyOfPropertyChange(() => this.WindowTitleStr);
            }
        }

        private string _ipAddressStr = string.Empty;
        /// <summary>
        /// IPアドレスプロパティ
        /// </summary>
        /// <value>IPアドレス</value>
        public string IpAddressStr
        {
            get { return _ipAddressStr; }
            set
            {
                _ipAddressStr = value;
                this.NotifyOfPropertyChange(() => this.IpAddressStr);
            }
        }

        private string _modelStr = string.Empty;
        /// <summary>
        /// モデルプロパティ
        /// </summary>
        /// <value>モデル</value>
        public string ModelStr
        {
            get { return _modelStr; }
            set
            {
                _modelStr = value;
                this.NotifyOfPropertyChange(() => this.ModelStr);
            }
        }

        private string _cameraTitleStr;
        /// <summary>
        /// カメラ(Wordings)プロパティ
        /// </summary>
        /// <value>カメラ</value>
        public string CameraTitleStr
        {
            get { return _cameraTitleStr; }
            set
            {
                _cameraTitleStr = value;
                this.NotifyOfPropertyChange(() => this.CameraTitleStr);
            }
        }

        private string _macAddressStr;
        /// <summary>
        /// MACアドレスプロパティ
        /// </summary>
        /// <value>MACアドレス</value>
        public string MacAddressStr
        {
            get { return _macAddressStr; }
            set
            {
                _macAddressStr = value;
                this.NotifyOfPropertyChange(() => this.MacAddressStr);
            }
        }

        private string _serialNoStr;
        /// <summary>
        /// シリアル番号プロパティ
        /// </summary>
        /// <value>シリアル番号</value>
        public string SerialNoStr
        {
            get { return _serialNoStr; }
            set
            {
                _serialNoStr = value;
                this.NotifyOfPropertyChange(() => this.SerialNoStr);
            }
        }

        private string _versionStr;
        /// <summary>
        /// バージョンプロパティ
        /// </summary>
        /// <value>バージョン</value>
        public string VersionStr
        {
            get { return _versionStr; }
            set
            {
                _versionStr = value;
                this.NotifyOfPropertyChange(() => this.VersionStr);
            }
        }

        private string _cameraStr;
        /// <summary>
        /// カメラ(to use for login)プロパティ
        /// </summary>
        /// <value>カメラ</value>
        public string CameraStr
        {
            get { return _cameraStr; }
            set
            {
                _cameraStr = value;
                this.NotifyOfPropertyChange(() => this.CameraStr);
            }
        }

        private string _userNameStr;
        /// <summary>
        /// ユーザ名プロパティ
        /// </summary>
        /// <value>ユーザ名</value>
        public string UserNameStr
        {
            get { return _userNameStr; }
            set
            {
                _userNameStr = value;
                this.NotifyOfPropertyChange(() => this.UserNameStr);
            }
        }

        private string _startStr;
        /// <summary>
        /// [ログイン開始]ボタン文言プロパティ
        /// </summary>
        /// <value>[ログイン開始]ボタン文言</value>
        public string StartStr
        {
            get { return _startStr; }
            set
            {
                _startStr = value;
                this.NotifyOfPropertyChange(() => this.StartStr);
            }
        }

        private string _httpsStr;
        /// <summary>
        /// HTTPS表示プロパティ
        /// </summary>
        /// <value>HTTPS表示</value>
        public string HttpsStr
        {
            get { return _httpsStr; }
            set
            {
                _httpsStr = value;
                this.NotifyOfPropertyChange(() => this.HttpsStr);
            }
        }

        private string _isShowPasswordStr;
        /// <summary>
        /// パスワードを表示プロパティ
        /// </summary>
        /// <value>パスワードを表示</value>
        public string IsShowPasswordStr
        {
            get { return _isShowPasswordStr; }
            set
            {
                _isShowPasswordStr = value;
                this.NotifyOfPropertyChange(() => this.IsShowPasswordStr);
            }
        }

        private string _passwordStr;
        /// <summary>
        /// パスワード用文言プロパティ
        /// </summary>
        public string PasswordStr
        {
            get { return _passwordStr; }
            set
            {
                _passwordStr = value;
                this.NotifyOfPropertyChange(() => this.PasswordStr);
            }
        }

        private string _isSavePasswordStr;
        /// <summary>
        /// ユーザ名、パスワードを保存するプロパティ
        /// </summary>
        public string IsSavePasswordStr
        {
            get
            {
                return _isSavePasswordStr;
            }

            set
            {
                _isSavePasswordStr = value;
                this.NotifyOfPropertyChange(() => this.IsSavePasswordStr);
            }
        }

        #endregion

        /// <summary>
        /// Stylet's container injects the three services. No other state is set here, so the caller
        /// must assign DetectResultData before the view loads.
        /// </summary>
        public DetectResultViewModel(IContainer container, IWindowManager windowManager, IEventAggregator eventAggregator)
        {
            this._container = container;
            this._windowManager = windowManager;
            this._eventAggregator = eventAggregator;
        }

        /// <summary>
        /// Fills every label from the wording table by ID, then restores stored credentials.
        /// DetectResultData must be non-null here because its Count builds the count text: with
        /// five cameras, that text is the wording followed by "：5".
        /// </summary>
        protected override void OnViewLoaded()
        {
            // ウィンドウのタイトル
            this.WindowTitleStr = CommonFunction.WordingInstace.GetWordingById(13060004);
            // 検出結果
            this.DetectResultTitle = CommonFunction.WordingInstace.GetWordingById(13060006);

            // 件数
            this.DetectResultCountText = CommonFunction.WordingInstace.GetWordingById(11130030) + "：" + DetectResultData.Count.ToString();

             // IPアドレス
            this.IpAddressStr = CommonFunction.WordingInstace.GetWordingById(11130031);
            // モデル
            this.ModelStr = CommonFunction.WordingInstace.GetWordingById(11140025);
            // カメラ
            this.CameraTitleStr = CommonFunction.WordingInstace.GetWordingById(11210001);
            // MACアドレス
            this.MacAddressStr = CommonFunction.WordingInstace.GetWordingById(11140026);
            // シリアル番号
            this.SerialNoStr = CommonFunction.WordingInstace.GetWordingById(11130038);
            // バージョン
            this.VersionStr = CommonFunction.WordingInstace.GetWordingById(11130039);
            // カメラ
            this.CameraStr = CommonFunction.WordingInstace.GetWordingById(11130005);
            // ユーザ名
            this.UserNameStr = CommonFunction.WordingInstace.GetWordingById(11130001);
            // ログイン開始
            this.StartStr = CommonFunction.WordingInstace.GetWordingById(11140005);
            // HTTPS
            this.HttpsStr = CommonFunction.WordingInstace.GetWordingById(11130034);
            // パスワードを表示
            this.IsShowPasswordStr = CommonFunction.WordingInstace.GetWordingById(13020001);
            // パスワード
            this.PasswordStr = CommonFunction.WordingInstace.GetWordingById(11130002);
            // ユーザ名とパスワードを入力してください
            this.DetectResultInputTitle = CommonFunction.WordingInstace.GetWordingById(13192002);
            // ユーザ名とパスワードを保存する
            this.IsSavePasswordStr = CommonFunction.WordingInstace.GetWordingById(13020004);

            // 保存済みのユーザ名とパスワードを取得
            var userCameraItem = CommonFunction.DatabaseInstance.GetUserCamera();
            // Nothing is restored only when both stored values are null or empty. If either one
            // exists, both are copied in: a saved user name with no password fills the name and
            // ticks the save box, but IsLoginEnable stays false.
            if (string.IsNullOrEmpty(userCameraItem.Item1) && string.IsNullOrEmpty(userCameraItem.Item2))
            {
                this.IsLoginDataSaved = false;
            }
            else
            {
                // Assigning through the setters recomputes IsLoginEnable, so restored credentials
                // enable the start button without any typing.
                this.UserName = userCameraItem.Item1;
                this.Password = userCameraItem.Item2;
                this.IsLoginDataSaved = true;
            }
        }

        /// <summary>
        /// 更新開始
        /// </summary>
        public void BeginUpdateCameraData()
        {
            // ユーザ名とパスワードを保存する
            if (this.IsLoginDataSaved)
            {
                // No emptiness check happens here; whatever UserName and Password currently hold
                // is written to the database.
                CommonFunction.DatabaseInstance.CreateAndUpdateUserCamera(this.UserName, this.Password);
            }
            else
            {
                // Unticking the box clears the stored credentials rather than leaving an older
                // pair in place.
                CommonFunction.DatabaseInstance.DeleteUserCamera();
            }
            // close window
            this.RequestClose();
            // 次の画面を表示
            UpdateResultViewModel model;
            // A new instance is resolved from the container. All four values below must be set
            // before ShowDialog, because the update screen starts its login run from them as its
            // view loads.
            model = this._container.Get<UpdateResultViewModel>();
            // Passes the same collection reference, not a copy, so login results written by the
            // update screen land in this list.
            model.DetectResultData = this.DetectResultData;
            model.UserName = this.UserName;
            model.Password = this.Password;
            model.ShowModelType = this.ShowModelType;
            // Shown modally with this screen as owner, after this screen has already been asked to
            // close.
            this._windowManager.ShowDialog(model, this);
        }

        /// <summary>
        /// Applies the same save-or-delete rule as BeginUpdateCameraData but opens nothing, and it
        /// does not close the window itself.
        /// </summary>
        public void CloseWindow()
        {
            // ユーザ名とパスワードを保存する
            if (this.IsLoginDataSaved)
            {
                CommonFunction.DatabaseInstance.CreateAndUpdateUserCamera(this.UserName, this.Password);
            }
            else
            {
                CommonFunction.DatabaseInstance.DeleteUserCamera();
            }
        }

        /// <summary>
        /// ユーザデータが入力済みか
        /// </summary>
        /// <returns></returns>
        private bool CheckUserDataIsFilled()
        {
            // Only null and empty strings are rejected, so whitespace counts as filled; a single
            // space as the password passes this check.
            if (string.IsNullOrEmpty(this.UserName) || string.IsNullOrEmpty(this.Password))
            {
                return false;
            }
            return true;
        }


    }

}
