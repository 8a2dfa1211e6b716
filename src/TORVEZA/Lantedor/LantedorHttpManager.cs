using Plugin.Model;
using Stylet;
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;
using System.Web.Script.Serialization;

namespace TORVEZA.Lantedor
{
    /// <summary>
    /// Fetches the camera list from the Lantedor server with the user's credentials, one shared
    /// instance per process.
    /// </summary>
    public class LantedorHttpManager
    {

        #region singleton instance

        static LantedorHttpManager instance = null;

        // Returns the same instance every time.
        public static LantedorHttpManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new LantedorHttpManager();
                }
                return instance;
            }
        }

        #endregion

        /// <summary>
        /// Path of the camera list request on the Lantedor server.
        /// </summary>
        public const string CameraListPath = "/api/v1/cameras";

        private LantedorHttpManager()
        {
        }

        /// <summary>
        /// Asks the server for its cameras; the bool is false when the server refuses the
        /// credentials, cannot be reached or answers something that is not a camera list.
        /// </summary>
        private List<WPFLantedorCamera> GetCameraList(string baseUrl, ICredentials credentials, out bool result)
        {
            List<WPFLantedorCamera> datasourceList = new List<WPFLantedorCamera>();

            var response = Plugin.Common.HttpRequestUtils.Get(Plugin.Common.UrlHelper.CombinURL(baseUrl, CameraListPath), null, credentials, false);

            result = response.code == HttpStatusCode.OK;
            if (result)
            {
                try
                {
                    JavaScriptSerializer json_serializer = new JavaScriptSerializer();
                    List<LantedorSDKWapper.LantedorCamera> cameras = json_serializer.Deserialize<List<LantedorSDKWapper.LantedorCamera>>(response.response);
                    foreach (var element in cameras)
                    {
                        datasourceList.Add(new WPFLantedorCamera
                        {
                            IsRunning = element.IsRunning,
                            Ip = element.Ip,
                            No = element.No,
                            Port = element.Port,
                            CameraCount = element.CameraCount,
                            CameraName = element.CameraName,
                            CameraType = element.CameraType,
                            MacAddress = element.MacAddress,
                            UserName = element.UserName,
                            Password = element.Password,
                            Manufacturer = element.Manufacturer,
                            Model = element.Model,
                            Guid = element.Guid,
                            HardwareVersion = element.HardwareVersion,
                            FirmwareVersion = element.FirmwareVersion
                        });
                    }
                }
                catch (Exception)
                {
                    result = false;
                }
            }

            return datasourceList;
        }

        /// <summary>
        /// The query runs on a pool thread because the HTTP request blocks until the server
        /// replies; the callback gets the list and the result on the UI thread.
        /// </summary>
        public void BeginQueryCameraList(string ip, string port, string username, string password, Action<List<WPFLantedorCamera>, bool> callBack)
        {
            string baseUrl = Plugin.Common.UrlHelper.HTTP + ip + ":" + port;
            ICredentials credentials = new NetworkCredential(username, password);

            Task.Run(() =>
            {
                List<WPFLantedorCamera> cameras = GetCameraList(baseUrl, credentials, out bool result);
                Execute.OnUIThread(() =>
                {
                    if (callBack != null)
                        callBack(cameras, result);
                });
            });
        }
    }
}
