namespace LantedorSDKWapper
{
    using System;

    /// <summary>
    /// Camera Class 
    /// </summary>
    public class LantedorCamera
    {

        /// <summary>
        /// Serial Number
        /// </summary>
        public int No { get; set; } = 1;

        /// <summary>
        /// Status
        /// </summary>
        public bool IsRunning { get; set; }
        /// <summary>
        /// IP Address
        /// </summary>
        public String Ip { get; set; }
        /// <summary>
        /// Port
        /// </summary>
        public int Port { get; set; } = 80;
        /// <summary>
        /// Camera Count
        /// </summary>
        public int CameraCount { get; set; }
        /// <summary>
        /// Title
        /// </summary>
        public String CameraName { get; set; }
        /// <summary>
        /// Type
        /// </summary>
        public String CameraType { get; set; }
        /// <summary>
        /// Manufacturer
        /// </summary>
        public String Manufacturer { get; set; } = "";

        /// <summary>
        /// Model
        /// </summary>
        public String Model { get; set; } = "";
        /// <summary>
        /// MAC Address
        /// </summary>
        public String MacAddress { get; set; }
        /// <summary>
        /// GUID
        /// </summary>
        public string Guid { get; set; } = "";

        /// <summary>
        /// HardwareVersion and FirmwareVersion start as empty strings, like Manufacturer, Model and
        /// Guid; Ip, CameraName and the other strings start null.
        /// </summary>
        public String HardwareVersion { get; set; } = "";

        public String FirmwareVersion { get; set; } = "";

        /// <summary>
        /// User Name
        /// </summary>
        public String UserName { get; set; }
        /// <summary>
        /// Password
        /// </summary>
        public String Password { get; set; }

        /// <summary>
        /// Copies all values from another camera
        /// </summary>
        public void CopyFrom(LantedorCamera other)
        {
            // other must not be null. Every property here is a value type or a string, so after
            // the copy the two instances share no mutable state. No and Port lose their defaults
            // of 1 and 80.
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

        public override string ToString()
        {
            // Null members join as empty text, so unset fields leave only their spacing. The line
            // starts with a tab and ends with CRLF, with fields in the order written here.
            return $"\t{CameraName + "    "+ CameraType + "    " + Ip + "   "  + UserName + "  " 
                + Password + "   " + Port.ToString() + "   " + Manufacturer + "   " + Model + "   " 
                + MacAddress + "   " + CameraCount .ToString() +"   "+ IsRunning.ToString()  + "   " 
                + HardwareVersion + "   " + FirmwareVersion}\r\n";
        }
    }
}
