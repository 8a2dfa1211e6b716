using Plugin.Common;
using Plugin.Control;
using Plugin.Model;
using Stylet;
using StyletIoC;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Input;

namespace Plugin.Pages.Login
{
    /// <summary>
    /// GeneticLoginWindowView.xaml view content logic
    /// </summary>
    public class GeneticLoginWindowViewModel : Screen
    {
        #region binding properties
        /// <summary>
        /// Static, so the value is shared by every instance; while it is true the constructor skips
        /// the multi-start check, and Login sets it back to false.
        /// </summary>
        public static bool IsResetShow;

        /// <summary>
        /// user name
        /// </summary>
        private string _username = string.Empty;
        /// <summary>
        /// user name
        /// </summary>
        public string UserName
        {
            get { return _username; }
            set
            {
                _username = value;
                // Recomputed on every edit so the login button and the Enter key follow the four
                // fields; the same applies to the other three input setters.
                IsLoginEnable = CheckUserDataIsFilled();
                // Notify UI modify
                this.NotifyOfPropertyChange(() => UserName);
            }
        }

        /// <summary>
        /// password
        /// </summary>
        private string _password;
        /// <summary>
        /// password
        /// </summary>
        public string Password
        {
            get { return _password; }
            set
            {
                _password = value;
                IsLoginEnable = CheckUserDataIsFilled();
                // Notify UI modify
                this.NotifyOfPropertyChange(() => Password);
            }
        }

        /// <summary>
        /// server address
        /// </summary>
        private string _ipAddress;
        /// <summary>
        /// server address
        /// </summary>
        public string IpAddress
        {
            get { return _ipAddress; }
            set
            {
                _ipAddress = value;
                IsLoginEnable = CheckUserDataIsFilled();
                // Notify UI modify
                this.NotifyOfPropertyChange(() => IpAddress);
            }
        }

        /// <summary>
        /// port
        /// </summary>
        private string _port;
        /// <summary>
        /// port
        /// </summary>
        public string Port
        {
            get { return _port; }
            set
            {
                _port = value;
                IsLoginEnable = CheckUserDataIsFilled();
                // Notify UI modify
                this.NotifyOfPropertyChange(() => Port);
            }
        }

        /// <summary>
        /// can we login
        /// </summary>
        private bool _isLoginEnable;
        /// <summary>
        /// can we login
        /// </summary>
        public bool IsLoginEnable
        {
            get { return _isLoginEnable; }
            set
            {
                _isLoginEnable = value;
                // Notify UI modify
                this.NotifyOfPropertyChange(() => IsLoginEnable);
            }
        }

        /// <summary>
        /// is login data saved
        /// </summary>
        private bool _isLoginDataSaved;
        /// <summary>
        /// is login data saved
        /// </summary>
        public bool IsLoginDataSaved
        {
            get { return _isLoginDataSaved; }
            set
            {
                _isLoginDataSaved = value;
                // Notify UI modify
                this.NotifyOfPropertyChange(() => IsLoginDataSaved);
            }
        }

        /// <summary>
        /// user name: title
        /// </summary>
        private string _userNameStr;
        /// <summary>
        /// user name: title
        /// </summary>
        public string UserNameStr
        {
            get { return _userNameStr; }
            set
            {
                _userNameStr = value;
                // Notify UI modify
                this.NotifyOfPropertyChange(() => UserNameStr);
            }
        }

        /// <summary>
        /// password: title
        /// </summary>
        private string _passwordStr;
        /// <summary>
        /// password: title
        /// </summary>
        public string PasswordStr
        {
            get { return _passwordStr; }
            set
            {
                _passwordStr = value;
                // Notify UI modify
                this.NotifyOfPropertyChange(() => PasswordStr);
            }
        }

        /// <summary>
        /// server address: title
        /// </summary>
        private string _ipAddressStr;
        /// <summary>
        /// server address: title
        /// </summary>
        public string IpAddressStr
        {
            get { return _ipAddressStr; }
            set
            {
                _ipAddressStr = value;
                // Notify UI modify
                this.NotifyOfPropertyChange(() => IpAddressStr);
            }
        }

        /// <summary>
        /// port: title
        /// </summary>
        private string _portStr;
        /// <summary>
        /// port: title
        /// </summary>
        public string PortStr
        {
            get { return _portStr; }
            set
            {
                _portStr = value;
                // Notify UI modify
                this.NotifyOfPropertyChange(() => PortStr);
            }
        }

        /// <summary>
        /// show password: title
        /// </summary>
        private string _isShowPasswordStr;
        /// <summary>
        /// show password: title
        /// </summary>
        public string IsShowPasswordStr
        {
            get { return _isShowPasswordStr; }
            set
            {
                _isShowPasswordStr = value;
                // Notify UI modify
                this.NotifyOfPropertyChange(() => IsShowPasswordStr);
            }
        }

        /// <summary>
        /// save password: title
        /// </summary>
        private string _isSavePasswordStr;
        /// <summary>
        /// save password: title
        /// </summary>
        public string IsSavePasswordStr
        {
            get { return _isSavePasswordStr; }
            set
            {
                _isSavePasswordStr = value;
                // Notify UI modify
                this.NotifyOfPropertyChange(() => IsSavePasswordStr);
            }
        }

        /// <summary>
        /// login window title
        /// </summary>
        private string _windowTitleStr = string.Empty;
        /// <summary>
        /// login window title
        /// </summary>
        public string WindowTitleStr
        {
            get { return _windowTitleStr; }
            set
            {
                _windowTitleStr = value;
                // Notify UI modify
                this.NotifyOfPropertyChange(() => WindowTitleStr);
            }
        }

        /// <summary>
        /// login button string
        /// </summary>
        private string _loginButtonStr = string.Empty;
        /// <summary>
        /// login button string
        /// </summary>
        public string LoginButtonStr
        {
            get { return _loginButtonStr; }
            set
            {
                _loginButtonStr = value;
                // Notify UI modify
                this.NotifyOfPropertyChange(() => LoginButtonStr);
            }
        }

        /// <summary>
        /// login window title
        /// </summary>
        private string _titleStr = string.Empty;
        /// <summary>
        /// login window title
        /// </summary>
        public string TitleStr
        {
            get { return _titleStr; }
            set
            {
                _titleStr = value;
                // Notify UI modify
                this.NotifyOfPropertyChange(() => TitleStr);
            }
        }

        #endregion

        #region constructor

        /// <summary>
        /// store multipul mutex
        /// </summary>
        private Dictionary<Mutex, bool> mutexList = new Dictionary<Mutex, bool>();
        private readonly IContainer _container;
        private readonly IEventAggregator _eventAggregator;
        private readonly IWindowManager _windowManager;
        /// <summary>
        /// progress dialog of the running query, made before it is shown so that it hears a close
        /// that comes first
        /// </summary>
        private Progress.ProgressWindowViewModel _progress;
        /// <summary>
        /// constructor of GeneticLoginWindowViewModel
        /// </summary>
        /// <param name="container"></param>
        /// <param name="eventAggregator"></param>
        /// <param name="windowManager"></param>
        public GeneticLoginWindowViewModel(IContainer container, IEventAggregator eventAggregator, IWindowManager windowManager)
        {
            _container = container;
            _eventAggregator = eventAggregator;
            _windowManager = windowManager;

            // Falls back to language value 1 when the option file has no language; a value that is
            // not numeric makes Convert.ToInt32 throw here.
            int convertValue = 1;
            var language = CommonFunction.OptionInstace.ReadOptionFile().Language;
            var wordingId = CommonFunction.OptionInstace.ReadOptionFile().WordIdDraw;

            if (!string.IsNullOrEmpty(language))
            {
                convertValue = Convert.ToInt32(language);
            }
            // Wording must be switched before any GetWordingById call, including the dialogs
            // CheckInstance may show.
            CommonFunction.WordingInstace.WordingChanged((LanguageEnum)convertValue, wordingId);

            if (!IsResetShow)
            {
                CheckInstance();
            }
        }

        #endregion

        #region private properties

        /// <summary>
        /// Multi-startup determination
        /// </summary>
        void CheckInstance()
        {
            bool result = false;
            var current = Process.GetCurrentProcess();
            // Get the amount of processes to start.
            Process[] processes = Process.GetProcessesByName(current.ProcessName);
            foreach (Process process in processes)
            {
                // Any other process with the same name means a second copy; the current process is
                // excluded by id.
                if (process.Id != current.Id)
                {
                    result = true;
                    break;
                }
            }

            // If the same process is already started, display an alert and exit.
            if (result)
            {
                // With three or more processes of this name, the warning is skipped and the
                // process just shuts down, so repeated launches do not pile up dialogs.
                if (processes.Length < 3)
                {
                    var multiStartupDialog = _container.Get<CustomMessageBoxViewModel>();
                    multiStartupDialog.MessageBoxWindowTitle = CommonFunction.WordingInstace.GetWordingById((int)WordingIdEnum.WID13020007);
                    multiStartupDialog.MessageBoxWindowMessage = CommonFunction.WordingInstace.GetWordingById((int)WordingIdEnum.WID13020008);
                    _windowManager.ShowDialog(multiStartupDialog, this);
                }
                // Shutdown only queues the application exit, so the rest of this method still runs
                // afterwards.
                System.Windows.Application.Current.Shutdown();
            }

            // flagSingleton is true only when this call created the mutex named after the process,
            // meaning no other holder of that name exists.
            Mutex mutexSingleton = new Mutex(false, current.ProcessName, out bool flagSingleton);
            string[] mutexNames = new string[]
            {
                "GARSAVIK_CONFIGURATION_TOOL_MAIN",
                "LORVOLIN_ADMINCONSOLE",
                "LORVOLIN_ADMINCONSOLE3",
                "LORVOLIN_ADMINCONSOLE_MAIN",
                "LORVOLIN_ADMINCONSOLE_EASYSETUP"
            };

            // createdNew is false when a mutex of that name already existed, which is taken as a sign
            // that a related tool is running.
            for (int i = 0; i < mutexNames.Length; i++)
            {
                Mutex mutex = new Mutex(false, mutexNames[i], out bool createdNew);
                mutexList.Add(mutex, createdNew);
            }

            Int32 createMutexFalseCount = 0;
            foreach (KeyValuePair<Mutex, bool> keyValue in mutexList)
            {
                try
                {
                    if (keyValue.Value == false)
                    {
                        createMutexFalseCount++;
                    }
                }
                catch (Exception)
                { }
                finally
                {
                    // Each probe mutex is closed right after its flag is read; only the count of
                    // existing names is kept.
                    keyValue.Key.Close();
                }
            }

            // If any related tool is running, warn (only when this is the first copy of this tool)
            // and exit.
            if (createMutexFalseCount > 0)
            {
                if (flagSingleton == true)
                {
                    var multiStartupDialog = _container.Get<CustomMessageBoxViewModel>();
                    multiStartupDialog.MessageBoxWindowTitle = CommonFunction.WordingInstace.GetWordingById((int)WordingIdEnum.WID13020007);
                    multiStartupDialog.MessageBoxWindowMessage = CommonFunction.WordingInstace.GetWordingById((int)WordingIdEnum.WID13020008);
                    _windowManager.ShowDialog(multiStartupDialog, this);
                }

                if (mutexSingleton != null)
                {
                    mutexSingleton.Close();
                    mutexSingleton.Dispose();
                    mutexSingleton = null;
                }

                foreach (Mutex key in mutexList.Keys)
                {
                    key.Close();
                    key.Dispose();
                }
                mutexList.Clear();

                System.Windows.Application.Current.Shutdown();
            }
        }
        #endregion

        #region process handler
        /// <summary>
        /// this method will execute after GeneticLoginWindowViewis loaded completed
        /// </summary>
        protected override void OnViewLoaded()
        {
            IpAddressStr = CommonFunction.WordingInstace.GetWordingById((int)WordingIdEnum.WID13200048) + ":";
            UserNameStr = CommonFunction.WordingInstace.GetWordingById((int)WordingIdEnum.WID13200053) + ":";
            PasswordStr = CommonFunction.WordingInstace.GetWordingById((int)WordingIdEnum.WID11130002) + ":";
            IsShowPasswordStr = CommonFunction.WordingInstace.GetWordingById((int)WordingIdEnum.WID13020001);
            WindowTitleStr = CommonFunction.WordingInstace.GetWordingById((int)WordingIdEnum.WID13200052);
            LoginButtonStr= CommonFunction.WordingInstace.GetWordingById((int)WordingIdEnum.WID11140019);
            IsSavePasswordStr = CommonFunction.WordingInstace.GetWordingById((int)WordingIdEnum.WID13020004);
            PortStr = CommonFunction.WordingInstace.GetWordingById((int)WordingIdEnum.WID11130037) + ":";
            TitleStr = CommonFunction.WordingInstace.GetWordingById((int)WordingIdEnum.WID13200047);
            // Default server and port, set after the labels; because the setters recompute
            // IsLoginEnable, the button still needs a user name and password.
            this.IpAddress = CommonData.IPDefaultValue;
            this.Port = CommonData.PortDefaultValue;
        }

        /// <summary>
        /// login button click event handler
        /// </summary>
        public void Login()
        {
            IsResetShow = false;
            // Checked again here because Login can also be called directly, not only when
            // IsLoginEnable is true.
            if (string.IsNullOrEmpty(UserName) || String.IsNullOrEmpty(Password) || String.IsNullOrEmpty(IpAddress) || String.IsNullOrEmpty(Port))
            {
                var messageBox_ = _container.Get<CustomMessageBoxViewModel>();
                messageBox_.MessageBoxWindowTitle = CommonFunction.WordingInstace.GetWordingById((int)WordingIdEnum.WID13020006);
                messageBox_.MessageBoxWindowMessage = CommonFunction.WordingInstace.GetWordingById((int)WordingIdEnum.WID11150006);
                _windowManager.ShowDialog(messageBox_, this);
                return;
            }
            LoginToLantedort();
        }

        /// <summary>
        /// check that IpAddress、UserName、Password and Port are all filled in
        /// </summary>
        /// <returns>filled:true;empty:false</returns>
        private bool CheckUserDataIsFilled()
        {
            if (String.IsNullOrEmpty(IpAddress) || String.IsNullOrEmpty(UserName)
                || String.IsNullOrEmpty(Password) || String.IsNullOrEmpty(Port))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// login keydown event handler the keyboard key of Enter
        /// </summary>
        /// <param name="e">event args</param>
        public void LoginKeyDown(KeyEventArgs e)
        {
            // Enter only logs in when all four fields are filled, matching the button's enabled
            // state.
            if (e.Key == Key.Return && IsLoginEnable)
            {
                Login();
            }
        }

        /// <summary>
        /// Runs when the camera list query finishes; the progress dialog is closed first whether or
        /// not the login succeeded.
        /// </summary>
        private void BeginQueryCameraListCallBack(List<WPFLantedorCamera> cameras, bool loginResult)
        {
            CloseProgress();
            if (loginResult)
            {
                var wPFLantedorCameras = new ObservableCollection<WPFLantedorCamera>();
                // A successful login with no cameras still opens the main window, with an empty
                // list.
                if (cameras?.Count > 0)
                {
                    var count = cameras.Count;
                    for (int i = 0; i < count; i++)
                    {
                        var camera = new WPFLantedorCamera
                        {
                            LoginResult = LoginResultEnum.Wait,
                            IsRunning = cameras[i].IsRunning,
                            Ip = cameras[i].Ip,
                            No = cameras[i].No,
                            Port = cameras[i].Port,
                            CameraCount = cameras[i].CameraCount,
                            CameraName = cameras[i].CameraName,
                            CameraType = cameras[i].CameraType,
                            MacAddress = cameras[i].MacAddress,
                            UserName = cameras[i].UserName,
                            Password = cameras[i].Password,
                            Manufacturer = cameras[i].Manufacturer,
                            Model = cameras[i].Model,
                            Guid = cameras[i].Guid,
                            HardwareVersion = cameras[i].HardwareVersion,
                            IsRecoveryIP = false,
                            IsSelected = true
                        };
                        if (cameras[i].FirmwareVersion != null)
                        {
                            // Keeps only digits and dots, for example "V1.2.3 build" becomes
                            // "1.2.3".
                            camera.FirmwareVersion = Regex.Replace(cameras[i].FirmwareVersion, @"[^0-9.]", "");
                        }
                        // mark cameras sharing the same IP address
                        foreach (var added in wPFLantedorCameras)
                        {
                            // Every camera whose IP matches a camera already added is flagged, and
                            // so is the earlier one, so every camera in a duplicate group ends up
                            // flagged.
                            if (camera.Ip.Equals(added.Ip))
                            {
                                camera.IsRecoveryIP = true;
                                added.IsRecoveryIP = true;
                            }
                        }
                        wPFLantedorCameras.Add(camera);
                    }
                }
                // The main window is shown and this window closed before the camera data is
                // published.
                var dialog = _container.Get<ShellViewModel>("MainWindow");
                this._windowManager.ShowWindow(dialog);
                RequestClose();
                _eventAggregator.Publish(new TORVEZA.Message.LoginGeneticCameraDataEvent()
                {
                    CameraDatas = wPFLantedorCameras
                });
            }
            else
            {
                var messageBox_ = _container.Get<CustomMessageBoxViewModel>();
                messageBox_.MessageBoxWindowTitle = CommonFunction.WordingInstace.GetWordingById((int)WordingIdEnum.WID13020006);
                messageBox_.MessageBoxWindowMessage = CommonFunction.WordingInstace.GetWordingById((int)WordingIdEnum.WID11150004);
                _windowManager.ShowDialog(messageBox_, this);
            }
        }

        /// <summary>
        /// The query starts with the four field values, and the result arrives through
        /// BeginQueryCameraListCallBack.
        /// </summary>
        public async void LoginToLantedort()
        {

            OpenProgress();

            TORVEZA.Lantedor.LantedorHttpManager.Instance.BeginQueryCameraList(IpAddress, Port, UserName, Password, BeginQueryCameraListCallBack);
        }

        /// <summary>
        /// method of opening progress bar
        /// </summary>
        private void OpenProgress()
        {
            // The progress dialog is modal, so it is opened from a separate thread that marshals
            // back to the UI thread; this keeps LoginToLantedort from blocking until the dialog
            // closes.
            _progress = _container.Get<Progress.ProgressWindowViewModel>();
            Thread prgThread = new Thread(this.StartProgress);
            prgThread.Start();
        }


        /// <summary>
        /// close progress bar
        /// </summary>
        private void CloseProgress()
        {
            // The progress window is closed by an event rather than a direct reference to the
            // dialog.
            _eventAggregator.Publish(new Message.CloseProgressWindowEvent());
        }

        /// <summary>
        /// show progress bar dialog
        /// </summary>
        void ShowProgressWidnow()
        {
            _windowManager.ShowDialog(_progress, this);
        }


        void StartProgress()
        {
            Execute.OnUIThread(ShowProgressWidnow);
        }
        #endregion
    }
}
