/*
 * Holds one camera's descriptive, credential and connection data in an abstract base whose public
 * property setters raise PropertyChanged, so listeners can follow changes. Each setter stores the
 * value and then raises the event with its own property name, with no check against the old value.
 * The address is kept apart in the protected _ip, _port and _bHttps fields. Within this class only
 * SetUrl, SetPort and CopyFrom write them, and they are exposed read-only through IsHttps,
 * IpAddress, Port and getHost. CopyFrom copies a chosen subset of another camera's state through
 * the same setters, so each copied value raises its own notification.
 */
using Plugin.Common;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Net.NetworkInformation;
using System.Runtime.CompilerServices;

namespace Plugin.Model
{
    /// <summary>
    /// Being abstract, it is used only through derived classes, which can also write the protected
    /// address fields directly without raising any notification.
    /// </summary>
    public abstract class WPFCamera : INotifyPropertyChanged
    {
        protected const string HTTP = "http://";

        protected const string HTTPS = "https://";
        /// <summary>
        /// The public fields from here to IsSupport raise no change notification, and CopyFrom does
        /// not copy them, so they keep this instance's values after a copy.
        /// </summary>
        public List<CameraSnapshot> CameraSnapshotList;
        public bool EncryptImage;
        public string ServerUpdateTime;
        public int ErrorMessageID = -1;
        public bool IsSupport = true;
        /// <summary>
        /// _no starts at 1 and _loginResult at Wait until a setter changes them; the other backing
        /// fields start at their type defaults.
        /// </summary>
        private int _no = 1;
        private LoginResultEnum _loginResult = LoginResultEnum.Wait;
        private bool _isSelected;
        private bool _isRunning;
        private int _cameraCount;
        private string _cameraName;
        private string _cameraType;
        private string _macAddress;
        private string _userName;
        private string _password;
        private string _manufacturer;
        private string _model;
        private string _guid;
        private string _serialNo;
        private string _hardwareVersion;
        private string _firmwareVersion;
        private string _message;
        private bool _isRecoveryIP;
        /// <summary>
        /// The address trio is written by SetUrl (all three), SetPort (scheme flag and port) or
        /// CopyFrom, and read by getHost; until then _ip is null, _port is 0 and _bHttps is false.
        /// </summary>
        protected bool _bHttps;
        protected string _ip;
        protected int _port;

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                _isSelected = value;
                // Like every setter here, this raises the event without comparing with the old
                // value, so assigning the same value again still notifies listeners.
                OnPropertyChanged("IsSelected");
            }
        }

        public bool IsRunning
        {
            get { return _isRunning; }
            set
            {
                _isRunning = value;
                OnPropertyChanged("IsRunning");
            }
        }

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
        /// カメラ数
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

        public string CameraName
        {
            get { return _cameraName; }
            set
            {
                _cameraName = value;
                OnPropertyChanged("CameraName");
            }
        }

        public string CameraType
        {
            get { return _cameraType; }
            set
            {
                _cameraType = value;
                OnPropertyChanged("CameraType");
            }
        }

        public string MacAddress
        {
            get { return _macAddress; }
            set
            {
                _macAddress = value;
                OnPropertyChanged("MacAddress");
            }
        }

        public string UserName
        {
            get
            {
                return _userName;
            }
            set
            {
                _userName = value;
                OnPropertyChanged("UserName");
            }
        }

        public string Password
        {
            get
            {
                return _password;
            }
            set
            {
                _password = value;
                OnPropertyChanged("Password");
            }
        }

        public string Manufacturer
        {
            get { return _manufacturer; }
            set
            {
                _manufacturer = value;
                OnPropertyChanged("Manufacturer");
            }
        }

        public string Model
        {
            get { return _model; }
            set
            {
                _model = value;
                OnPropertyChanged("Model");
            }
        }

        public string Guid
        {
            get
            {
                return _guid;
            }
            set
            {
                _guid = value;
                OnPropertyChanged("Guid");
            }
        }

        public string SerialNo
        {
            get
            {
                return _serialNo;
            }
            set
            {
                _serialNo = value;
                OnPropertyChanged("SerialNo");
            }
        }

        public string HardwareVersion
        {
            get { return _hardwareVersion; }
            set
            {
                _hardwareVersion = value;
                OnPropertyChanged("HardwareVersion");
            }
        }

        public string FirmwareVersion
        {
            get { return _firmwareVersion; }
            set
            {
                _firmwareVersion = value;
                OnPropertyChanged("FirmwareVersion");
            }
        }

        public string Message
        {
            get { return _message; }
            set
            {
                _message = value;
                OnPropertyChanged("Message");
            }
        }

        public LoginResultEnum LoginResult
        {
            get { return _loginResult; }
            set
            {
                _loginResult = value;
                OnPropertyChanged("LoginResult");
            }
        }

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
        /// プロパティ変更で呼び出されるイベント
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// コピーメソッド
        /// </summary>
        /// <param name="other">コピー元カメラ情報</param>
        public void CopyFrom(WPFCamera other)
        {
            // other must not be null, since this first read dereferences it. IsSelected, SerialNo,
            // Message, LoginResult and IsRecoveryIP are not copied and keep this instance's
            // values. Each assignment below raises its own change event, so one copy raises many
            // notifications in this order.
            IsRunning = other.IsRunning;
            No = other.No;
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
            // _ip is written straight to the field, so no event names the address; the only
            // address notification comes from the SetPort call that follows, which also brings
            // over the scheme flag and port.
            _ip = other._ip;
            SetPort(other._bHttps, other._port);
        }

        /// <summary>
        /// プロパティ値を取得して文字列として返す
        /// </summary>
        /// <returns>文字列</returns>
        public override string ToString()
        {
            // Produces one tab-indented line ending in CRLF, with fields joined by runs of spaces.
            // Null strings come out empty, and IsRunning prints as True or False.
            return string.Format(
                        "\t{0}\r\n",
                        CameraName + "    " + UserName + "  " + Password + "   "+ Manufacturer + "   "+ Model + "   " + MacAddress + "   " + CameraCount.ToString() + "   " + IsRunning.ToString() + "   " +HardwareVersion + "   " + FirmwareVersion);
        }

        /// <summary>
        /// プロパティ変更イベントを発生させる。
        /// </summary>
        /// <param name="propertyName">プロパティ名</param>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // With no subscribers nothing is raised. Every caller in this class passes an explicit
            // name, including SetUrl and SetPort, which match no property here.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// カメラがhttpsであることを確認する
        /// </summary>
        /// <returns>true：https、false：http</returns>
        public bool IsHttps
        {
            // These read-only views are never announced under their own names; listeners learn of
            // address changes only through the SetUrl and SetPort notifications.
            get { return _bHttps; }
        }

        /// <summary>
        /// カメラのIPアドレスを取得する。
        /// </summary>
        /// <returns>IPアドレス文字列</returns>
        public string IpAddress
        {
            get { return _ip; }
        }

        /// <summary>
        /// カメラのポート番号を取得する。
        /// </summary>
        /// <returns>ポート番号</returns>
        public int Port
        {
            get { return _port; }
        }

        /// <summary>
        /// ホストアドレスを取得する。
        /// </summary>
        /// <returns>ホストアドレス文字列</returns>
        public string getHost()
        {
            // The host is rebuilt from the stored scheme flag, address and port on each call, so
            // it reflects the last SetUrl, SetPort or CopyFrom.
            return UrlHelper.CreateHostUrl(_bHttps, _ip, _port);
        }

        /// <summary>
        /// カメラのURLを設定する。
        /// </summary>
        /// <param name="url">URL</param>
        public void SetUrl(string url)
        {
            // Out parameters must be assigned by ParseUrl, so one call replaces the previous
            // address, port and scheme flag together.
            UrlHelper.ParseUrl(url, out _ip, out _port, out _bHttps);
            OnPropertyChanged("SetUrl");
        }

        /// <summary>
        /// カメラのポート番号を設定する
        /// </summary>
        /// <param name="bSSL">https</param>
        /// <param name="port">ポート番号</param>
        public void SetPort(bool bSSL, int port)
        {
            // Only the scheme flag and port change here; the address stays as it was.
            _bHttps = bSSL;
            _port = port;
            OnPropertyChanged("SetPort");
        }
    }
}
