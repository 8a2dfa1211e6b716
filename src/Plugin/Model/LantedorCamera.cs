/*
 * Holds one camera's connection, identity, credential and status values as bindable properties.
 * Every setter stores the new value and then raises PropertyChanged with the property's name
 * through OnPropertyChanged, so a UI bound to an instance refreshes whenever code assigns a value,
 * even an unchanged one. CopyFrom pulls most of these values from another instance through the
 * same setters. ToString renders a tab-indented summary line ending in CRLF. The defaults start No
 * at 1, Port at 80 and LoginResult at Wait; the string properties start null.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Plugin.Model
{
    /// <summary>
    /// Lantedorカメラー
    /// </summary>
    public class LantedorCamera : INotifyPropertyChanged
    {
        #region propeerty

        /// <summary>
        /// チェックボックス選択状態
        /// </summary>
        private bool _isSelected;

        /// <summary>
        /// The setter never compares the new value with the old one, so it raises PropertyChanged
        /// on every assignment, including a repeat of the same value. The other properties follow
        /// the same pattern.
        /// </summary>
        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                _isSelected = value;
                OnPropertyChanged("IsSelected");
            }
        }

        /// <summary>
        /// [動画]ボタン状態
        /// </summary>
        private bool _isRunning;

        /// <summary>
        /// Copied by CopyFrom and printed by ToString as True or False.
        /// </summary>
        public bool IsRunning
        {
            get { return _isRunning; }
            set
            {
                _isRunning = value;
                OnPropertyChanged("IsRunning");
            }
        }

        /// <summary>
        /// IPアドレス
        /// </summary>
        private string _iP;

        /// <summary>
        /// Stored exactly as given, with no format check; a null address prints as nothing in
        /// ToString.
        /// </summary>
        public string Ip
        {
            get { return _iP; }
            set
            {
                _iP = value;
                OnPropertyChanged("Ip");
            }
        }

        /// <summary>
        /// カメラの通し番号
        /// </summary>
        private int _no = 1;

        /// <summary>
        /// Starts at 1 rather than 0, and the setter accepts any int as given, including zero or
        /// negative values.
        /// </summary>
        public int No
        {
            get { return _no; }
            set
            {
                _no = value;
                OnPropertyChanged("No");
            }
        }

        /// <summary>
        /// ポート
        /// </summary>
        private int _port = 80;

        /// <summary>
        /// Defaults to 80; there is no range check, so a value such as 0 or 70000 is stored and
        /// printed as is.
        /// </summary>
        public int Port
        {
            get { return _port; }
            set
            {
                _port = value;
                OnPropertyChanged("Port");
            }
        }

        /// <summary>
        /// カメラ台数
        /// </summary>
        private int _cameraCount;

        /// <summary>
        /// Printed through int.ToString, so a count that was never set shows as 0.
        /// </summary>
        public int CameraCount
        {
            get { return _cameraCount; }
            set
            {
                _cameraCount = value;
                OnPropertyChanged("CameraCount");
            }
        }

        /// <summary>
        /// カメラ名
        /// </summary>
        private string _cameraName;

        public string CameraName
        {
            get { return _cameraName; }
            set
            {
                _cameraName = value;
                OnPropertyChanged("CameraName");
            }
        }

        /// <summary>
        /// カメラ種類(Channel/Zone)
        /// </summary>
        private string _cameraType;
        public string CameraType
        {
            get { return _cameraType; }
            set
            {
                _cameraType = value;
                OnPropertyChanged("CameraType");
            }
        }


        /// <summary>
        /// MACアドレス
        /// </summary>
        private string _macAddress;

        public string MacAddress
        {
            get { return _macAddress; }
            set
            {
                _macAddress = value;
                OnPropertyChanged("MacAddress");
            }
        }

        /// <summary>
        /// ユーザー名
        /// </summary>
        private string _userName;

        public string UserName
        {
            get { return _userName; }
            set
            {
                _userName = value;
                OnPropertyChanged("UserName");
            }
        }

        /// <summary>
        /// パスワード
        /// </summary>
        private string _password;

        /// <summary>
        /// Copied by CopyFrom and included in ToString output exactly as stored.
        /// </summary>
        public string Password
        {
            get { return _password; }
            set
            {
                _password = value;
                OnPropertyChanged("Password");
            }
        }

        /// <summary>
        /// ブランド
        /// </summary>
        private string _manufacturer;

        public string Manufacturer
        {
            get { return _manufacturer; }
            set
            {
                _manufacturer = value;
                OnPropertyChanged("Manufacturer");
            }
        }

        /// <summary>
        /// モデル
        /// </summary>
        private string _model;

        public string Model
        {
            get { return _model; }
            set
            {
                _model = value;
                OnPropertyChanged("Model");
            }
        }

        /// <summary>
        /// カメラ固有ID
        /// </summary>
        private string _guid;

        /// <summary>
        /// Typed as a string, so no GUID format is enforced on what is stored here.
        /// </summary>
        public string Guid
        {
            get { return _guid; }
            set
            {
                _guid = value;
                OnPropertyChanged("Guid");
            }
        }
       

        /// <summary>
        /// ハードウェアバージョン
        /// </summary>
        private string _hardwareVersion;

        public string HardwareVersion
        {
            get { return _hardwareVersion; }
            set
            {
                _hardwareVersion = value;
                OnPropertyChanged("HardwareVersion");
            }
        }

        /// <summary>
        /// ファームウェアバージョン
        /// </summary>
        private string _firmwareVersion;

        public string FirmwareVersion
        {
            get { return _firmwareVersion; }
            set
            {
                _firmwareVersion = value;
                OnPropertyChanged("FirmwareVersion");
            }
        }

        /// <summary>
        /// ページのメッセージ
        /// </summary>
        private string _message;
        /// <summary>
        /// Not copied by CopyFrom, so a copy keeps its own message text.
        /// </summary>
        public string Message
        {
            get { return _message; }
            set
            {
                _message = value;
                OnPropertyChanged("Message");
            }
        }

        /// <summary>
        /// ユーザ名とパスワードを確認する
        /// </summary>
        private LoginResultEnum _loginResult = LoginResultEnum.Wait;
        /// <summary>
        /// Starts at Wait. CopyFrom does not copy it, so an instance that receives a copy keeps its
        /// own login state.
        /// </summary>
        public LoginResultEnum LoginResult
        {
            get { return _loginResult; }
            set
            {
                _loginResult = value;
                OnPropertyChanged("LoginResult");
            }
        }

        /// <summary>
        /// 回復するかどうか
        /// </summary>
        private bool _isRecoveryIP;
        /// <summary>
        /// Neither copied by CopyFrom nor printed by ToString.
        /// </summary>
        public bool IsRecoveryIP
        {
            get { return _isRecoveryIP; }
            set
            {
                _isRecoveryIP = value;
                OnPropertyChanged("IsRecoveryIP");
            }
        }

        /// <summary>
        /// Protocol        
        /// </summary>
        private bool _isHttps;
        /// <summary>
        /// Like IsRecoveryIP, it is left out of both CopyFrom and ToString.
        /// </summary>
        public bool IsHttps
        {
            get { return _isHttps; }
            set
            {
                _isHttps = value;
                OnPropertyChanged("IsHttps");
            }
        }

        #endregion

        #region IPropertyChanged-Interface-section

        /// <summary>
        /// Null until a listener subscribes, which is why OnPropertyChanged checks for null before
        /// raising it.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion


        /// <summary>
        /// CopyFrom
        /// </summary>
        /// <param name="other">other</param>
        public void CopyFrom(LantedorCamera other)
        {
            // Copies 15 properties, all but IsSelected, Message, LoginResult, IsRecoveryIP and
            // IsHttps. Each assignment goes through the public setter, so listeners on this
            // instance get one PropertyChanged per copied property, even when the values are
            // equal. A null other throws NullReferenceException on this first read, before any
            // field has changed.
            this.IsRunning = other.IsRunning;
            this.Ip = other.Ip;
            this.No = other.No;
            this.Port = other.Port;
            this.CameraCount = other.CameraCount;
            this.CameraName = other.CameraName;
            this.CameraType = other.CameraType;
            this.MacAddress = other.MacAddress;
            this.UserName = other.UserName;
            this.Password = other.Password;
            this.Manufacturer = other.Manufacturer;
            this.Model = other.Model;
            this.Guid = other.Guid;
            this.HardwareVersion = other.HardwareVersion;
            this.FirmwareVersion = other.FirmwareVersion;
        }

        #region ToString()メソッドの実装値 

        /// <summary>
        /// ToString()メソッド
        /// </summary>
        public override string ToString()
        {
            // Name, address, login, hardware and run-state fields in a fixed order, user name and
            // password included; null strings
            // concatenate as empty.
            string outputStr = CameraName + "    " +
                               Ip + "   " +
                               UserName + "  " +
                               Password + "   " +
                               Port.ToString() + "   " +
                               Manufacturer + "   " +
                               Model + "   " +
                               MacAddress + "   " +
                               CameraCount.ToString() + "   " +
                               IsRunning.ToString() + "   " +
                               HardwareVersion + "   " +
                               FirmwareVersion;

            // A leading tab and a trailing CRLF wrap each summary, so the summaries of several
            // cameras can be appended into one indented, multi-line text. For a camera that has
            // only CameraName "A" set, the output is a tab, then "A" and four spaces, then empty
            // text for each null string with its spacing, then 80, 0 and False for the port, count
            // and run state.
            return string.Format("\t{0}\r\n", outputStr);
        }
        #endregion

        #region IPropertyChanged-Interface-section

        /// <summary>
        /// The setters pass the name as a literal. If the method is called with no argument from
        /// inside a property, CallerMemberName fills in that property's name. It is virtual, so a
        /// subclass can add work to every change.
        /// </summary>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // Raising is skipped when there are no subscribers, because invoking a null event
            // would throw.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion
    }
}
