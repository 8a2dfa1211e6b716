/*
 * Holds one camera's credentials, device details and network endpoint as settable properties. The
 * endpoint lives in three private fields that only the Address setter fills, by passing the
 * assigned string to UrlHelper.ParseUrl, so IpAddress, Port and bSSL are read-only views of that
 * parse. CopyFrom copies every property and endpoint field from another instance. ToString renders
 * most of them as one tab-indented line ending in CRLF.
 */
using Plugin.Common;

namespace MilestoneSDKWapper
{
    public class MilestoneCamera
    {
        public int No { get; set; } = 1;
        public bool IsRunning { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public string Manufacturer { get; set; } = "";
        public string Model { get; set; } = "";
        public string Guid { get; set; } = "";
        public string MacAddress { get; set; }
        public string HardwareVersion { get; set; } = "";
        public string FirmwareVersion { get; set; } = "";
        public int CameraCount { get; set; }
        public string CameraName { get; set; }
        public string CameraType { get; set; }
        private string _ip = "";
        public string IpAddress
        {
            get { return _ip; }
        }

        private int _port = 0;
        public int Port
        {
            get { return _port; }
        }

        private bool _bHttps = false;
        public bool bSSL
        {
            get { return _bHttps; }
        }

        public string Address
        {
            // Returns the host value produced by the parse, not the string that was assigned, so
            // the port and SSL flag are not carried by Address.
            get { return _ip; }
            set
            {
                UrlHelper.ParseUrl(value, out _ip, out _port, out _bHttps);
            }
        }

        public void CopyFrom(MilestoneCamera other)
        {
            IsRunning = other.IsRunning;
            // The backing fields are copied directly rather than through Address, so no second
            // parse takes place.
            _ip = other._ip;
            _port = other._port;
            _bHttps = other._bHttps;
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
        }

        public override string ToString()
        {
            // Address here is only the parsed host; Guid, No and Port are not included.
            return string.Format("\t{0}\r\n", CameraName + "    " + CameraType + "    " + Address + "   " + UserName + "  " + Password + "   " + Manufacturer + "   " + Model + "   " + MacAddress + "   " + CameraCount.ToString() + "   " + IsRunning.ToString() + "   " + HardwareVersion + "   " + FirmwareVersion);
        }
    }
}
