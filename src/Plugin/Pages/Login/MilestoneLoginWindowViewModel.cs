/*
 * Drives the login window. It loads wording and saved startup values into bindable fields, and
 * keeps the login button enabled only while the inputs required by the chosen authentication mode
 * are filled. Construction sets the display language and, unless IsResetShow is set, requests
 * application shutdown if another copy of this process or a holder of any of several fixed named
 * mutexes is found. OnViewLoaded fills labels, the mode list and the saved values. Login resolves
 * the service addresses, requests a token by the selected mode behind a progress dialog, and on
 * success opens the main window, publishes the token and closes itself.
 */
using log4net;
using MahApps.Metro.Controls;
using MaterialDesignThemes.Wpf;
using MilestoneSDKWapper;
using Plugin.Common;
using Plugin.Control;
using Plugin.Message;
using Plugin.Model;
using Plugin.Progress;
using Stylet;
using StyletIoC;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Plugin.Pages.Login
{
    public class MilestoneLoginWindowViewModel : Screen
    {
        #region property

        /// <summary>
        /// Word id for the title of both login error dialogs, the early-exit one and the
        /// failed-token one.
        /// </summary>
        private const int LoginErrorTitleWordId = 13020006;

        /// <summary>
        /// tryTimes counts only failed token requests, not the early exits in Login; when it
        /// reaches maxTryTimes, 10, the window closes.
        /// </summary>
        private int tryTimes = 0;
        private readonly int maxTryTimes = 10;
        /// <summary>
        /// Maps each mutex handle to whether this process created it; CheckInstance fills it and
        /// closes every handle.
        /// </summary>
        private Dictionary<Mutex, bool> mutexList = new Dictionary<Mutex, bool>();

        /// <summary>
        /// Values taken from the startup data, reapplied by the CertificationSelectItem setter
        /// whenever modes 0 or 1 are chosen.
        /// </summary>
        private string _startupDomain = string.Empty;
        private string _startupPCUserName = string.Empty;
        private string _username = string.Empty;
        /// <summary>
        /// Static, so it outlives any one instance: while true, a newly constructed view model
        /// skips the running-copy check. Login sets it back to false.
        /// </summary>
        public static bool IsResetShow = false;

        public string UserName
        {
            get { return _username;}
            set
            {
                // Trim makes a null value throw, so callers must pass a string. Each of the four
                // input setters recomputes IsLoginEnable, because CheckLoginEnable reads all four
                // inputs.
                _username = value.Trim();
                IsLoginEnable = CheckLoginEnable();
                NotifyOfPropertyChange("UserName");
            }
        }

        private string _password;

        public string Password
        {
            get { return _password; }
            set
            {
                // Unlike the other inputs the password is stored untrimmed, so surrounding spaces
                // stay part of it.
                _password = value;
                IsLoginEnable = CheckLoginEnable();
                NotifyOfPropertyChange("Password");
            }
        }

        private string _ipAddress;

        public string IpAddress
        {
            get { return _ipAddress; }
            set
            {
                _ipAddress = value.Trim();
                IsLoginEnable = CheckLoginEnable();
                NotifyOfPropertyChange("IpAddress");
            }
        }

        private string _domain;

        public string Domain
        {
            get { return _domain; }
            set
            {
                _domain = value.Trim();
                IsLoginEnable = CheckLoginEnable();
                NotifyOfPropertyChange("Domain");
            }
        }

        private bool _isLoginEnable;

        public bool IsLoginEnable
        {
            get { return _isLoginEnable; }
            set
            {
                _isLoginEnable = value;
                NotifyOfPropertyChange("IsLoginEnable");
            }
        }

        private bool _isEnableUserName;

        public bool IsEnableUserName
        {
            get { return _isEnableUserName; }
            set
            {
                _isEnableUserName = value;
                NotifyOfPropertyChange("IsEnableUserName");
            }
        }

        private bool _isEnableDomain;

        public bool IsEnableDomain
        {
            get { return _isEnableDomain; }
            set
            {
                _isEnableDomain = value;
                NotifyOfPropertyChange("IsEnableDomain");
            }
        }

        private bool _isEnablePassword;

        public bool IsEnablePassword
        {
            get { return _isEnablePassword; }
            set
            {
                _isEnablePassword = value;
                NotifyOfPropertyChange("IsEnablePassword");
            }
        }

        private bool _isKeepLoginInfo;

        public bool IsKeepLoginInfo
        {
            get { return _isKeepLoginInfo; }
            set
            {
                _isKeepLoginInfo = value;
                NotifyOfPropertyChange("IsKeepLoginInfo");
            }
        }

        private bool _isLoginDataSaved;

        public bool IsLoginDataSaved
        {
            get { return _isLoginDataSaved; }
            set
            {
                _isLoginDataSaved = value;
                NotifyOfPropertyChange("IsLoginDataSaved");
            }
        }

        private IEnumerable _certificationDataList;

        public IEnumerable CertificationDataList
        {
            get { return _certificationDataList; }
            set
            {
                // SetProperty raises the event declared in this class and only when the list
                // reference changes; NotifyOfPropertyChange then raises the base class
                // notification on every set.
                SetProperty<IEnumerable>(ref _certificationDataList, value, "CertificationDataList");
                NotifyOfPropertyChange("CertificationDataList");
            }
        }

        private int _certificationSelectItem;

        public int CertificationSelectItem
        {
            get { return _certificationSelectItem; }
            set
            {
                // The mode is stored first because the Domain and UserName setters below call
                // CheckLoginEnable, which reads it.
                _certificationSelectItem = value;
                if (value == 0)
                {
                    // Mode 0 uses the current Windows account: all three fields are locked, domain
                    // and user name come from the startup values and the password is emptied.
                    IsEnableDomain = false;
                    IsEnableUserName = false;
                    IsEnablePassword = false;
                    Domain = _startupDomain;
                    UserName = _startupPCUserName;
                    Password = "";
                }
                else if (value == 1)
                {
                    // Mode 1 unlocks all three fields and resets only the domain; the user name
                    // and password keep what was typed.
                    IsEnableDomain = true;
                    IsEnableUserName = true;
                    IsEnablePassword = true;
                    Domain = _startupDomain;
                }
                else if (value == 2)
                {
                    // Mode 2 locks and clears the domain, which CheckLoginEnable does not require
                    // in this mode.
                    IsEnableDomain = false;
                    IsEnableUserName = true;
                    IsEnablePassword = true;
                    Domain = "";
                }

                // A value outside 0 to 2 changes no field, and CheckLoginEnable then applies its
                // mode 2 rule to it.
                IsLoginEnable = CheckLoginEnable();
                NotifyOfPropertyChange("CertificationSelectItem");
            }
        }

        private string _userNameStr;

        public string UserNameStr
        {
            get { return _userNameStr; }
            set
            {
                _userNameStr = value;
                NotifyOfPropertyChange("UserNameStr");
            }
        }

        private string _domainStr;

        public string DomainStr
        {
            get { return _domainStr; }
            set
            {
                _domainStr = value;
                NotifyOfPropertyChange("DomainStr");
            }
        }

        private string _computerStr;

        public string ComputerStr
        {
            get { return _computerStr; }
            set
            {
                _computerStr = value;
                NotifyOfPropertyChange("ComputerStr");
            }
        }

        private string _certificationStr;

        public string CertificationStr
        {
            get { return _certificationStr; }
            set
            {
                _certificationStr = value;
                NotifyOfPropertyChange("CertificationStr");
            }
        }

        private string _passwordStr;

        public string PasswordStr
        {
            get { return _passwordStr; }
            set
            {
                _passwordStr = value;
                NotifyOfPropertyChange("PasswordStr");
            }
        }

        private string _ipAddressStr;

        public string IpAddressStr
        {
            get { return _ipAddressStr; }
            set
            {
                _ipAddressStr = value;
                NotifyOfPropertyChange("IpAddressStr");
            }
        }

        private string _portStr;

        public string PortStr
        {
            get { return _portStr; }
            set
            {
                _portStr = value;
                NotifyOfPropertyChange("PortStr");
            }
        }

        private string _isShowPasswordStr;

        public string IsShowPasswordStr
        {
            get { return _isShowPasswordStr; }
            set
            {
                _isShowPasswordStr = value;
                NotifyOfPropertyChange("IsShowPasswordStr");
            }
        }

        private string _isSavePasswordStr;

        public string IsSavePasswordStr
        {
            get { return _isSavePasswordStr; }
            set
            {
                _isSavePasswordStr = value;
                NotifyOfPropertyChange("IsSavePasswordStr");
            }
        }

        private string _windowTitleStr = string.Empty;

        public string WindowTitleStr
        {
            get { return _windowTitleStr; }
            set
            {
                _windowTitleStr = value;
                NotifyOfPropertyChange("WindowTitleStr");
            }
        }

        private string _loginButtonStr = string.Empty;

        public string LoginButtonStr
        {
            get { return _loginButtonStr; }
            set
            {
                _loginButtonStr = value;
                NotifyOfPropertyChange("LoginButtonStr");
            }
        }

        private string _titleStr = string.Empty;

        public string TitleStr
        {
            get { return _titleStr; }
            set
            {
                _titleStr = value;
                NotifyOfPropertyChange("TitleStr");
            }
        }

        private string _keepLoginStr = string.Empty;

        public string KeepLoginStr
        {
            get { return _keepLoginStr; }
            set
            {
                _keepLoginStr = value;
                NotifyOfPropertyChange("KeepLoginStr");
            }
        }

        private string _windowsCertificationStr = string.Empty;

        public string WindowsCertificationStr
        {
            get { return _windowsCertificationStr; }
            set
            {
                _windowsCertificationStr = value;
                NotifyOfPropertyChange("WindowsCertificationStr");
            }
        }

        private string _windowsCertificationCurrentUserStr = string.Empty;

        public string WindowsCertificationCurrentUserStr
        {
            get { return _windowsCertificationCurrentUserStr; }
            set
            {
                _windowsCertificationCurrentUserStr = value;
                NotifyOfPropertyChange("WindowsCertificationCurrentUserStr");
            }
        }

        private string _basicCertificationStr = string.Empty;

        public string BasicCertificationStr
        {
            get { return _basicCertificationStr; }
            set
            {
                _basicCertificationStr = value;
                NotifyOfPropertyChange("BasicCertificationStr");
            }
        }

        /// <summary>
        /// Declared with new, so it hides the base class event; only SetProperty raises it, and
        /// code that subscribes through the base type attaches to the base event instead.
        /// </summary>
        public new event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region service

        private readonly IContainer _container;
        private readonly IEventAggregator _eventAggregator;
        private readonly IWindowManager _windowManager;

        #endregion

        #region initial

        public MilestoneLoginWindowViewModel(IContainer container, IEventAggregator eventAggregator, IWindowManager windowManager)
        {
            _container = container;
            _eventAggregator = eventAggregator;
            _windowManager = windowManager;
            // Japanese is the default when the option file holds no language.
            int languageId = (int)LanguageEnum.Japanese;
            OptionItemData optionItemData = CommonFunction.OptionInstace.ReadOptionFile();
            string lanuageIdStr = optionItemData.Language;
            bool wordIDDraw = optionItemData.WordIdDraw;

            if (!string.IsNullOrEmpty(lanuageIdStr))
            {
                // Only 0 and 1 (Japanese, English) are accepted. Any other number is reset to 0 and
                // written back to the option file. A value that is not a number makes
                // Convert.ToInt32 throw from the constructor.
                languageId = Convert.ToInt32(lanuageIdStr);
                if (languageId != (int)LanguageEnum.Japanese && languageId != (int)LanguageEnum.English)
                {
                    languageId = (int)LanguageEnum.Japanese;
                    optionItemData.Language = languageId.ToString();
                    CommonFunction.OptionInstace.SaveOptionFile(optionItemData);
                }
            }

            // The language is applied here, before OnViewLoaded reads any label, so the labels
            // come out in this language.
            CommonFunction.WordingInstace.WordingChanged((LanguageEnum)(languageId), wordIDDraw);

            if (!IsResetShow)
            {
                // Running the check during construction lets shutdown be requested before the
                // window is shown.
                CheckInstance();
            }
        }

        private void CheckInstance()
        {
            // Two checks follow: another process with this one's name, then any existing mutex
            // among a fixed list of names. Either one leads to Application.Shutdown.
            bool otherCopyRunning = false;
            Process current = Process.GetCurrentProcess();
            Process[] currentAll = Process.GetProcessesByName(current.ProcessName);
            foreach (Process process in currentAll)
            {
                // Any process with the same name but a different id counts as another copy.
                if (process.Id != current.Id)
                {
                    otherCopyRunning = true;
                    break;
                }
            }

            if (otherCopyRunning == true)
            {
                // The notice appears only when there are fewer than three such processes, for
                // example this one plus one other; with three or more, shutdown is requested
                // without a message.
                if (currentAll.Length < 3)
                {
                    CustomMessageBoxViewModel message = _container.Get<CustomMessageBoxViewModel>();
                    message.MessageBoxWindowTitle = CommonFunction.WordingInstace.GetWordingById((int)WordID.SOFTWARE_LAUNCHED_MESSAGE_TITLE);
                    message.MessageBoxWindowMessage = CommonFunction.WordingInstace.GetWordingById((int)WordID.SOFTWARE_LAUNCHED_MESSAGE);
                    _windowManager.ShowDialog(message, this);
                }

                System.Windows.Application.Current.Shutdown();
            }

            bool isSuccess = false;
            // isSuccess is true only if this call created the mutex named after the process, and
            // it decides later whether a notice is shown.
            _ = new Mutex(false, current.ProcessName, out isSuccess);

            // Fixed mutex names; opening each one shows whether some process already holds a mutex
            // by that name.
            string[] ICT_CHILD_SOFTWARE_MUTEX_GUID = new string[]
            {
                "GARSAVIK_CONFIGURATION_TOOL_MAIN",
                "LORVOLIN_ADMINCONSOLE",
                "LORVOLIN_ADMINCONSOLE3",
                "LORVOLIN_ADMINCONSOLE_MAIN",
                "LORVOLIN_ADMINCONSOLE_EASYSETUP",
            };

            for (int i = 0; i < ICT_CHILD_SOFTWARE_MUTEX_GUID.Length; i++)
            {
                bool createRes;
                // createRes is false when a mutex with this name already existed.
                Mutex mutex = new Mutex(false, ICT_CHILD_SOFTWARE_MUTEX_GUID[i], out createRes);
                mutexList.Add(mutex, createRes);
            }

            int count = 0;
            // Counts names that already existed; the finally block runs on continue too, so every
            // handle opened above is closed and this process keeps none of them.
            foreach (KeyValuePair<Mutex, bool> item in mutexList)
            {
                try
                {
                    if (item.Value == false)
                    {
                        count++;
                        continue;
                    }
                }
                catch (Exception)
                {
                    continue;
                }
                finally
                {
                    item.Key.Close();
                }
            }

            if (count > 0)
            {
                // The notice is shown only if this process created its own process-name mutex;
                // shutdown is requested either way.
                if (isSuccess)
                {
                    CustomMessageBoxViewModel message = _container.Get<CustomMessageBoxViewModel>();
                    message.MessageBoxWindowTitle = CommonFunction.WordingInstace.GetWordingById((int)WordID.SOFTWARE_LAUNCHED_MESSAGE_TITLE);
                    message.MessageBoxWindowMessage = CommonFunction.WordingInstace.GetWordingById((int)WordID.SOFTWARE_LAUNCHED_MESSAGE);
                    _windowManager.ShowDialog(message, this);
                }

                System.Windows.Application.Current.Shutdown();
            }
        }

        private void SaveLoginOptions()
        {
        }

        protected override void OnViewLoaded()
        {
            // Field labels get a trailing colon; the check box, button and title texts do not.
            IpAddressStr = CommonFunction.WordingInstace.GetWordingById((int)WordID.IPADDRESS) + ":";
            UserNameStr = CommonFunction.WordingInstace.GetWordingById((int)WordID.LOGIN_USERNAME) + ":";
            PasswordStr = CommonFunction.WordingInstace.GetWordingById((int)WordID.PASSWORD) + ":";
            IsShowPasswordStr = CommonFunction.WordingInstace.GetWordingById((int)WordID.DISPLAY_PASSWORD);
            WindowTitleStr = CommonFunction.WordingInstace.GetWordingById((int)WordID.WINDOW_TITLE);
            LoginButtonStr = CommonFunction.WordingInstace.GetWordingById((int)WordID.LOGIN);
            IsSavePasswordStr = CommonFunction.WordingInstace.GetWordingById((int)WordID.SAVE_PASSWORD);
            PortStr = CommonFunction.WordingInstace.GetWordingById((int)WordID.PORT) + ":";
            TitleStr = CommonFunction.WordingInstace.GetWordingById((int)WordID.TITLE);
            ComputerStr = CommonFunction.WordingInstace.GetCustomWords(1) + ":";
            CertificationStr = CommonFunction.WordingInstace.GetCustomWords(2) + ":";
            DomainStr = CommonFunction.WordingInstace.GetCustomWords(3) + ":";
            KeepLoginStr = CommonFunction.WordingInstace.GetCustomWords(4);
            WindowsCertificationStr = CommonFunction.WordingInstace.GetCustomWords(5);
            BasicCertificationStr = CommonFunction.WordingInstace.GetCustomWords(6);
            WindowsCertificationCurrentUserStr = CommonFunction.WordingInstace.GetCustomWords(7);

            // Values 0, 1 and 2 match the modes handled by CertificationSelectItem and
            // CheckLoginEnable.
            CertificationDataList = new List<ComboxItemData>()
            {
                new ComboxItemData(){DisplayMember = WindowsCertificationCurrentUserStr, Value = 0},
                new ComboxItemData(){DisplayMember = WindowsCertificationStr, Value = 1},
                new ComboxItemData(){DisplayMember = BasicCertificationStr, Value= 2},
            };

            // The returned data is not used; the startup values are read from the instance's
            // startupData field just after.
            CommonFunction.OptionInstace.ReadOptionFile();
            StartupData startupData = CommonFunction.OptionInstace.startupData;

            // Only the PC user name goes straight into a field; user name and domain are trimmed
            // into locals and applied further down.
            string pcUserName = startupData.PCUserName;
            if (!string.IsNullOrEmpty(pcUserName))
            {
                _startupPCUserName = pcUserName.Trim();
            }

            string userName = startupData.UserName;
            if (!string.IsNullOrEmpty(userName))
            {
                userName = userName.Trim();
            }

            string domain = startupData.Domain;
            if (!string.IsNullOrEmpty(domain))
            {
                domain = domain.Trim();
            }

            // An empty string is used instead of a missing value because the IpAddress setter
            // trims and would throw on null.
            if (!string.IsNullOrEmpty(startupData.Computer))
            {
                IpAddress = startupData.Computer;
            }
            else
            {
                IpAddress = "";
            }

            // A saved domain is kept in _startupDomain for the mode setter rather than shown here;
            // without one the domain field is cleared.
            if (!string.IsNullOrEmpty(domain))
            {
                _startupDomain = domain;
            }
            else
            {
                Domain = "";
            }

            if (!string.IsNullOrEmpty(userName))
            {
                UserName = userName;
            }
            else
            {
                UserName = "";
            }

            // The password is never restored from saved data; it always starts empty.
            Password = "";
            IsLoginDataSaved = false;

            // The saved grant type picks the mode: Password gives 2, DefaultWindowsCredentials 0,
            // WindowsCredentials 1, anything else 0. Mode 0 also replaces the user name set just
            // above with the saved PC user name.
            if (startupData.GrantType == EnumGrantType.Password)
            {
                CertificationSelectItem = 2;
            }
            else if (startupData.GrantType == EnumGrantType.DefaultWindowsCredentials)
            {
                CertificationSelectItem = 0;
            }
            else if (startupData.GrantType == EnumGrantType.WindowsCredentials)
            {
                CertificationSelectItem = 1;
            }
            else
            {
                CertificationSelectItem = 0;
            }

            // Modes 0 and 1 then show the saved domain; mode 2 keeps the empty domain its setter
            // applied.
            if (CertificationSelectItem == 0 || CertificationSelectItem == 1)
            {
                Domain = domain;
            }

            // The default address is the last fallback, so a saved address always takes
            // precedence.
            if (string.IsNullOrEmpty(IpAddress))
            {
                IpAddress = CommonData.IPDefaultValue;
            }
        }

        #endregion

        #region interface

        /// <summary>
        /// Bound to the login button and called from LoginKeyDown; it awaits the token request, so
        /// the UI thread is not blocked while waiting.
        /// </summary>
        public async void Login()
        {
            MilestoneLoginWindowViewModel.IsResetShow = false;
            string username = UserName;
            string password = Password;
            string strIpAddress = IpAddress;
            string domain = Domain;
            // This early exit and the one after the address lookup show an error but do not count
            // toward tryTimes.
            if (string.IsNullOrEmpty(strIpAddress))
            {
                ShowErrorMessage();
                return;
            }

            LoginProxy loginProxy = new LoginProxy(_container, _windowManager);
            string url = null;
            string[] ApiGateways = null;
            bool BSSL = true;

            // The lookup returns the base url, the API gateway list and the TLS flag for the
            // entered address; a missing url or an empty gateway list counts as failure.
            loginProxy.GetWellknownUris(strIpAddress, out url, out ApiGateways, out BSSL);
            if (string.IsNullOrEmpty(url) || ApiGateways == null || ApiGateways.Length == 0)
            {
                ShowErrorMessage();
                return;
            }

            // A trailing slash is removed before the url goes to the token requests, so "x/"
            // becomes "x".
            url = url.TrimEnd('/');

            string milestoneToken = null;
            // The dialog is shown from another thread that marshals back to the UI thread, so this
            // method does not block in ShowDialog and goes on to the token request. The dialog
            // appears once the await below yields.
            // The dialog's view model is made first, so that it hears a close that comes before it
            // is shown.
            ProgressWindowViewModel progressWindowViewModel = _container.Get<ProgressWindowViewModel>();
            var loadingThread = new Thread(() =>
            {
                Execute.OnUIThread(() =>
                {
                    _windowManager.ShowDialog(progressWindowViewModel, this);
                });
            });
            loadingThread.Start();

            try
            {
                // Mode 1 maps to WindowsCredentials, mode 0 to DefaultWindowsCredentials, and any
                // other value stays Password.
                EnumGrantType grantType = EnumGrantType.Password;

                if (CertificationSelectItem == 1)
                {
                    grantType = EnumGrantType.WindowsCredentials;
                }
                else if (CertificationSelectItem == 0)
                {
                    grantType = EnumGrantType.DefaultWindowsCredentials;
                }

                if (grantType == EnumGrantType.DefaultWindowsCredentials)
                {
                    // Only the url is passed here; the entered user name, password and domain are
                    // ignored in this mode.
                    milestoneToken = await loginProxy.GetTokenByDefaultWindowsAuth(url);
                }
                else if (grantType == EnumGrantType.WindowsCredentials)
                {
                    milestoneToken = await loginProxy.GetTokenByCommonWindowsAuth(username, password, domain, url);
                }
                else if (grantType == EnumGrantType.Password)
                {
                    milestoneToken = await loginProxy.GetTokenByBasicAuth(username, password, url);
                }

            }
            catch (Exception)
            {

            }

            // Any exception from the token request was caught above and left the token null, so it
            // is handled as a failed login here. The progress dialog is closed by this event
            // before any message box appears.
            _eventAggregator.Publish(new CloseProgressWindowEvent());
            if (string.IsNullOrEmpty(milestoneToken))
            {
                CustomMessageBoxViewModel message = _container.Get<CustomMessageBoxViewModel>();
                message.MessageBoxWindowTitle = CommonFunction.WordingInstace.GetWordingById(LoginErrorTitleWordId);
                message.MessageBoxWindowMessage = CommonFunction.WordingInstace.GetWordingById((int)WordID.LOGIN_ERROR_MESSAGE);
                _windowManager.ShowDialog(message, this);
                // The counter starts at 0, so the tenth failed token request closes the window
                // once its message has been dismissed.
                tryTimes++;
                if (tryTimes >= maxTryTimes)
                {
                    RequestClose();
                }
                return;
            }
            SaveLoginOptions();

            // The main window is resolved under the key MainWindow and shown before this window
            // closes.
            ShellViewModel shellViewModel = _container.Get<ShellViewModel>("MainWindow");
            _windowManager.ShowWindow(shellViewModel);
            // Only the first gateway is used: its host is combined with the port from the startup
            // data and the scheme flag from the lookup, so any port in the gateway address is
            // dropped. These static values are set before the event below is published.
            Uri apiGatewayUri = new Uri(ApiGateways[0]);
            MilestoneSDKWapper.MilestoneUrls.bSSL = BSSL;
            MilestoneSDKWapper.MilestoneUrls.APIBaseUrl = Plugin.Common.UrlHelper.CreateHostUrl(MilestoneSDKWapper.MilestoneUrls.bSSL, apiGatewayUri.Host, CommonFunction.OptionInstace.startupData.Port);
            // Passes the entered address and the token on; Credentials is left null.
            _eventAggregator.Publish(new GetMilestoneCameraDataEvent()
            {
                IpAddress = strIpAddress,
                Token = milestoneToken,
                Credentials = null,
            });

            RequestClose();
        }

        #endregion

        #region util

        private void ShowErrorMessage()
        {
            // Same wording as the failed-token dialog, but it leaves tryTimes unchanged.
            CustomMessageBoxViewModel message = _container.Get<CustomMessageBoxViewModel>();
            message.MessageBoxWindowTitle = CommonFunction.WordingInstace.GetWordingById(LoginErrorTitleWordId);
            message.MessageBoxWindowMessage = CommonFunction.WordingInstace.GetWordingById((int)WordID.LOGIN_ERROR_MESSAGE);
            _windowManager.ShowDialog(message, this);
        }

        private bool CheckLoginEnable()
        {
            // Mode 0 needs only the address. With address, user name and password filled but no
            // domain, mode 1 gives false while mode 2 gives true.
            if (CertificationSelectItem == 0)
            {
                if (string.IsNullOrEmpty(IpAddress))
                {
                    return false;
                }

                return true;
            }

            if (CertificationSelectItem == 1)
            {
                if (string.IsNullOrEmpty(IpAddress) || string.IsNullOrEmpty(Domain) || string.IsNullOrEmpty(UserName) || string.IsNullOrEmpty(Password))
                {
                    return false;
                }

                return true;
            }

            if (string.IsNullOrEmpty(IpAddress) || string.IsNullOrEmpty(UserName) || string.IsNullOrEmpty(Password))
            {
                return false;
            }

            return true;
        }

        public void LoginKeyDown(System.Windows.Input.KeyEventArgs e)
        {
            // Enter starts Login only while IsLoginEnable is true, so the key follows the same
            // rule as the button.
            if (e.Key == Key.Return && IsLoginEnable)
            {
                Login();
            }
        }

        protected bool SetProperty<T>(ref T field, T newValue,
        [CallerMemberName] string propertyName = null)
        {
            // object.Equals is used, so two nulls or equal values count as unchanged and raise
            // nothing; the return value tells whether the field was replaced.
            if (!Equals(field, newValue))
            {
                field = newValue;

                PropertyChanged?.Invoke(this,
                                        new System.ComponentModel.PropertyChangedEventArgs(propertyName));
                return true;
            }
            return false;
        }
        #endregion

    }
}
