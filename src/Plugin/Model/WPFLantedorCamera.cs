/*
 * Bindable record for one networked camera: its address and port, identity and firmware details,
 * credentials, login state and run flags. Property setters store the value and raise
 * PropertyChanged, which takes the property name from CallerMemberName. The public fields
 * (snapshot list, encryption flag, update time, Index, ErrorMessageID, IsSupport) raise nothing.
 * CopyFrom pulls a subset of properties from another instance, and ToString renders one
 * tab-indented line.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
namespace Plugin.Model
{
    public class WPFLantedorCamera : INotifyPropertyChanged
    {
        /// <summary>
        /// Nothing is initialised here, so CameraSnapshotList starts null and must be created
        /// before anything is added to it.
        /// </summary>
        public WPFLantedorCamera()
        {
        }

        /// <summary>
        /// 用来保存截屏图片的list
        /// </summary>
        public List<CameraSnapshot> CameraSnapshotList;

        /// <summary>
        /// 截图和录像请求是否是加密图片
        /// </summary>
        public bool EncryptImage;

        /// <summary>
        /// 机台更新时间，从log文件里取出来用到cmd参数里
        /// </summary>
        public string ServerUpdateTime;

        private bool _isSelected;
        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }
            set
            {
                _isSelected = value;
                // Called with no argument, CallerMemberName passes "IsSelected"; the setters
                // notify on every assignment, even when the value is unchanged.
                OnPropertyChanged();
            }
        }

        private bool _isRunning;
        public bool IsRunning
        {
            get
            {
                return _isRunning;
            }
            set
            {
                _isRunning = value;
                OnPropertyChanged();
            }
        }

        private string _iP;
        public string Ip
        {
            get { return _iP; }
            set
            {
                _iP = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// No starts at 1 rather than 0.
        /// </summary>
        private int _no = 1;
        public int No
        {
            get
            {
                return _no;
            }
            set
            {
                _no = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Port starts at 80, and setting IsHttps never changes it, so an HTTPS camera needs its
        /// port set separately.
        /// </summary>
        private int _port = 80;
        public int Port
        {
            get
            {
                return _port;
            }
            set
            {
                _port = value;
                OnPropertyChanged();
            }
        }

        private int _cameraCount;
        public int CameraCount
        {
            get
            {
                return _cameraCount;
            }
            set
            {
                _cameraCount = value;
                OnPropertyChanged();
            }
        }

        private string _cameraName;

        public string CameraName
        {
            get { return _cameraName; }
            set
            {
                _cameraName = value;
                OnPropertyChanged();
            }
        }

        private string _cameraType;

        public string CameraType
        {
            get { return _cameraType; }
            set
            {
                _cameraType = value;
                OnPropertyChanged();
            }
        }

        private string _macAddress;
        public string MacAddress
        {
            get
            {
                return _macAddress;
            }
            set
            {
                _macAddress = value;
                OnPropertyChanged();
            }
        }

        private string _userName;
        public string UserName
        {
            get { return _userName; }
            set
            {
                _userName = value;
                OnPropertyChanged();
            }
        }

        private string _password;
        public string Password
        {
            get
            {
                return _password;
            }
            set
            {
                _password = value;
                OnPropertyChanged();
            }
        }

        private string _manufacturer;
        public string Manufacturer
        {
            get
            {
                return _manufacturer;
            }
            set
            {
                _manufacturer = value;
                OnPropertyChanged();
            }
        }

        private string _model;
        public string Model
        {
            get
            {
                return _model;
            }
            set
            {
                _model = value;
                OnPropertyChanged();
            }
        }

        private string _guid;
        public string Guid
        {
            get { return _guid; }
            set
            {
                _guid = value;
                OnPropertyChanged();
            }
        }

        private string _serialNo;
        public string SerialNo
        {
            get { return _serialNo; }
            set
            {
                _serialNo = value;
                OnPropertyChanged();
            }
        }

        private string _hardwareVersion;
        public string HardwareVersion
        {
            get { return _hardwareVersion; }
            set
            {
                _hardwareVersion = value;
                OnPropertyChanged();
            }
        }

        private string _firmwareVersion;

        public string FirmwareVersion
        {
            get { return _firmwareVersion; }
            set
            {
                _firmwareVersion = value;
                OnPropertyChanged();
            }
        }

        private string _message;
        public string Message
        {
            get
            {
                return _message;
            }
            set
            {
                _message = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// A new camera starts in Wait, the one state that BooleanToVisibility2Converter shows for
        /// its Default parameter.
        /// </summary>
        private LoginResultEnum _loginResult = LoginResultEnum.Wait;

        public LoginResultEnum LoginResult
        {
            get { return _loginResult; }
            set
            {
                _loginResult = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// 恢复IP原因:每台Camera拿到IP后，会对IP进行ping,防止恢复IP后IP频繁变动
        /// 恢复IP可能的情况
        /// 1.Camera拿不到IP会重置成默认IP(可能是重置，也可能是第一次接入Camera)
        /// 2.恢复出厂设置IP也重置
        /// 3.创建MulitCamera时，拿到第一台Camera的IP,如果IP不是默认IP(ping不美特东端，发起Discovery搜索出来了相同的IP)
        /// 将第一台Camera的IP作为被比较的基准IP，当恢复IP后的IP和基准IP不同时，重置成基准IP的那一台Camera.
        /// </summary>
        public bool IsRecoveryIP
        {
            get { return _isRecoveryIP; }
            set
            {
                _isRecoveryIP = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Backing field for IsRecoveryIP; this class only stores it and raises the notification.
        /// </summary>
        private bool _isRecoveryIP;


        public bool IsHttps
        {
            get { return _isHttps; }
            set
            {
                _isHttps = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Index and ErrorMessageID start at -1 and IsSupport starts true; as plain fields, changes
        /// to them reach no binding.
        /// </summary>
        public int Index = -1;

        public int ErrorMessageID = -1;

        public bool IsSupport = true;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Each value goes through the setters, so the call raises 15 PropertyChanged
        /// notifications. IsSelected, SerialNo, Message, LoginResult, IsRecoveryIP, IsHttps and
        /// every public field are not copied and keep this instance's values. A null other throws
        /// NullReferenceException on the first read.
        /// </summary>
        public void CopyFrom(WPFLantedorCamera other)
        {
            IsRunning = other.IsRunning;
            Ip = other.Ip;
            No = other.No;
            Port = other.Port;
            CameraCount = other.CameraCount;
            CameraName = other.CameraName;
            CameraType = other.CameraType;
            MacAddress = other.MacAddress;
            UserName = other.UserName;
            Password = other.Password;
            Manufacturer = other.Manufacturer;
            Model = other.Model;
            Guid = other.Guid;
            HardwareVersion = other.HardwareVersion;
            FirmwareVersion = other.FirmwareVersion;
        }

        public override string ToString()
        {
            // The values are joined by fixed runs of spaces, with a leading tab and a trailing
            // CRLF; null strings concatenate as empty, and bools print as True or False. For
            // example, with only CameraName "Cam1" set, the line starts with a tab, then "Cam1",
            // then seven spaces where the empty Ip sits between its separators.
            return string.Format("\t{0}\r\n", CameraName + "    " + Ip + "   " + UserName + "  " + Password + "   " + Port + "   " + Manufacturer + "   " + Model
                + "   " + MacAddress + "   " + CameraCount + "   " + IsRunning + "   " + HardwareVersion + "   " + FirmwareVersion);
        }

        #region INotifyPropertyChanged 成员

        /// <summary>
        /// The method is virtual so a subclass can observe or extend every notification; passing an
        /// explicit name overrides the caller name.
        /// </summary>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)//这里的特性 CallerMemberName 表示自动获取调用属性的名称
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }


        /// <summary>
        /// IsHttps starts false, so a new camera is treated as plain HTTP until it is set.
        /// </summary>
        private bool _isHttps = false;

        #endregion INotifyPropertyChanged 成员

    }
}
