/*
 * Fetches the hardware list from a Milestone server over HTTP and keeps only entries whose model
 * names one of the manufacturer filters. Each kept entry becomes a WPFMilestoneCamera, and the
 * list is handed to a caller's callback on the WPF UI thread. BeginQueryCameraList stores the
 * token, credentials and callback in instance fields, then starts a thread-pool task. That task
 * reads those fields, calls GetCameraList and dispatches the result. All callers share the single
 * instance, so a second call can replace the fields before an earlier task reads them.
 */
using Plugin.Model;
using TORVEZA.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using System.Web.Script.Serialization;

namespace TORVEZA.Milestone
{
    class MilestoneHttpManager
    {

        #region 성글턴 인스턴스

        /// <summary>
        /// The one shared instance, built on the first read of Instance and reused afterwards.
        /// </summary>
        static MilestoneHttpManager instance = null;

        //동일한 인스턴스를 리턴한다.
        public static MilestoneHttpManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new MilestoneHttpManager();
                }
                return instance;
            }
        }

        #endregion

        /// <summary>
        /// Substrings rewritten to "garsaVik" in both model and display names, applied in array
        /// order.
        /// </summary>
        string[] CameraModelRemove = new string[] { "garsaVik/Lorvolin", "Lorvolin", "garsaVik" };

        static int MaxCameraCount = 1024;

        string token = "";
        public bool IsBusy = false;
        private MilestoneHttpManager()
        {
            Initialize();
        }

        private void Initialize()
        {

        }

        public void LogOff()
        {
            
        }
  
        Action<List<WPFMilestoneCamera>> QueryCameraListCallBack;

        ICredentials credentials;
        /// <summary>
        /// Case-sensitive substring test that returns true at the first filter found in the model.
        /// For example, "Lorvolin WV-S" matches "Lorvolin"; it returns false when no filter occurs.
        /// </summary>
        private bool filterCameraByModel(String model)
        {
            for (int i = 0; i < CameraManufacturerFilters.Count; i++)
            {
                var filter = CameraManufacturerFilters[i];
                if (model.Contains(filter))
                    return true;
            }
            return false;

        }
        static List<string> CameraManufacturerFilters = new List<string> () { "Lorvolin", "garsaVik" };
        
        /// <summary>
        /// Builds the request URL from baseUrl plus the hardware path and sends a GET with the
        /// token and credentials; only a 200 OK response is parsed.
        /// </summary>
        private List<WPFMilestoneCamera> GetCameraList(string baseUrl, string _token, ICredentials _credentials)
        {
            List<WPFMilestoneCamera> datasourceList = new List<WPFMilestoneCamera>();

            var response = Plugin.Common.HttpRequestUtils.Get(Plugin.Common.UrlHelper.CombinURL (baseUrl, MilestoneSDKWapper.MilestoneUrls.HardwarePath) , _token, _credentials, false);

            if (response.code == System.Net.HttpStatusCode.OK)
            {
                Console.WriteLine(response.response);
                try
                {
                    JavaScriptSerializer json_serializer = new JavaScriptSerializer();
                    // Each element of the deserialized array supplies the address, model, user
                    // name and display name used below.
                    MHardwareArray hardwares = json_serializer.Deserialize<MHardwareArray>(response.response);
                    for (int i = 0; i < hardwares.array.Length; i++)
                    {
                        var element = hardwares.array[i];
                        var model = element.model;
                        // Hardware whose model matches no manufacturer filter is skipped entirely.
                        if (filterCameraByModel(model))
                        {
                            for (int j = 0; j < CameraModelRemove.Length; j++)
                            {
                                // The order of CameraModelRemove matters: "garsaVik/Lorvolin" is
                                // replaced before "Lorvolin", so "garsaVik/Lorvolin WV-X" becomes
                                // "garsaVik WV-X" rather than "garsaVik/garsaVik WV-X".
                                model = model.Replace(CameraModelRemove[j], "garsaVik");
                            }
                            // Trim drops any whitespace left at either end after the rewrites.
                            model = model.Trim();

                            WPFMilestoneCamera camera = new WPFMilestoneCamera();
                            camera.SetUrl(element.address);
                            camera.Manufacturer = model;
                            camera.UserName = element.userName;
                            // Only the user name comes from the hardware entry; the password is
                            // left empty.
                            camera.Password = "";

                            var cameraName = element.displayName;
                            // Display names get the same prefix rewrite as models, so both show
                            // one "garsaVik" spelling.
                            for (int j = 0; j < CameraModelRemove.Length; j++)
                            {
                                cameraName = cameraName.Replace(CameraModelRemove[j], "garsaVik");
                            }
                            cameraName = cameraName.Trim();
                            camera.CameraName = cameraName;
                            camera.Model = model;
                            // Each hardware entry is counted as exactly one camera.
                            camera.CameraCount = 1;

                            datasourceList.Add(camera);
                        }
                    }
                }
                catch (Exception exception)
                {

                }
            }

            // On a non-OK status the list is empty; if parsing throws, it holds only the cameras
            // added before the exception.
            return datasourceList;
        }

        // Make async calls to the Milestone servers
        // Retrieving basic state including finding all cameras in the system
        private void BeginQueryCameraListAsync()
        {
            // Runs on a thread-pool thread and reads the token and credentials fields set by
            // BeginQueryCameraList.
            List<WPFMilestoneCamera> milestoneCameraLists = GetCameraList(MilestoneSDKWapper.MilestoneUrls.APIBaseUrl, token, credentials);

            // BeginInvoke queues the callback on the UI dispatcher without waiting, so handlers
            // can touch WPF controls; this needs a running WPF Application.
            System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                    if (QueryCameraListCallBack != null)
                        QueryCameraListCallBack(milestoneCameraLists);
            }));
        }


        public void BeginQueryCameraList(string token, ICredentials credentials, Action<List<WPFMilestoneCamera>> queryCameraListCallBack)
        {
            this.token = token;
            this.credentials = credentials;
            // The old callback is cleared first, so passing null means no notification at all.
            QueryCameraListCallBack = null;

            if (queryCameraListCallBack != null)
                QueryCameraListCallBack = queryCameraListCallBack;

            // The method returns at once; the HTTP request and parsing happen on the thread pool.
            Task.Run(() =>
           {
               BeginQueryCameraListAsync();
            });
        }
    }
}
