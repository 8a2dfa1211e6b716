/*
 * Talks to network cameras over HTTP or HTTPS with blocking HttpWebRequest calls and copies what
 * they return onto a WPFLantedorCamera. Text endpoints are read line by line and split into
 * key/value pairs that set the camera's name, model, serial number or MAC address. The image
 * endpoint returns a JPEG, which is scanned for an encryption flag in its comment segment and then
 * decoded into a frozen BitmapImage. GetCameraImage appends one snapshot per call, and
 * UpdateCameraImage later overwrites an entry at a derived index, so the list must be filled
 * before any update. Every public method returns a (success, status name) pair instead of
 * throwing, and all of them share the 2-second timeout.
 */
using Plugin.Model;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Web;
using System.Windows.Media.Imaging;

namespace Plugin.Common
{
    /// <summary>
    /// Holds no per-camera state. Every public method builds its URL from the camera's Ip, Port and
    /// IsHttps, sends its UserName and Password as credentials, and writes results back onto that
    /// same camera object.
    /// </summary>
    class HttpHelper
    {
        private static string[] cameraCountFlgs = new string[] { "OSDNAMEDISP", "OSDNAMEDISP_CH2", "OSDNAMEDISP_CH3", "OSDNAMEDISP_CH4" };
        /// <summary>
        /// Read by OnRemoteCertificateValidationCallback, where it gates all of that method's other
        /// checks.
        /// </summary>
        private static bool _certValid = false;
        /// <summary>
        /// Read by the same callback; when it is true, the certificate's validity dates are also
        /// compared with the chain's verification time.
        /// </summary>
        private static bool _certValidTime = false;

        /// <summary>
        /// JPEG COM marker. EncryptImageAnalysis searches for its low byte 0xFE and requires its
        /// high byte 0xFF right before it.
        /// </summary>
        private static int JPEG_COM_ID = 0xFFFE;
        /// <summary>
        /// Size in bytes of the big-endian length field that follows the COM marker.
        /// </summary>
        private static int JPEG_COM_LENGTH = 2;
        /// <summary>
        /// Byte looked for inside the comment payload; only when it is found is the mode byte read.
        /// </summary>
        private static int FLAME_ENCRYPTION_ID = 0x26;
        /// <summary>
        /// Offset of the mode byte, counted from the first payload byte after the length field.
        /// </summary>
        private static int FLAME_ENCRYPTION_MODE_INDEX = 4;
        /// <summary>
        /// Mode byte value that marks the image as encrypted.
        /// </summary>
        private static int FLAME_ENCRYPTION_MODE_ON = 1;

        /// <summary>
        /// Sent as the resolution query value of every image request.
        /// </summary>
        private static int ImageSize = 640;
        private const string HTTP = @"http://";

        private const string HTTPS = @"https://";

        /// <summary>
        /// http get
        /// </summary>
        private const string Get = "Get";

        /// <summary>
        /// http post
        /// </summary>
        private const string Post = "Post";

        /// <summary>
        /// http method
        /// </summary>
        private const string HTTPMETHOD = "Get";

        /// <summary>
        /// HttpWebRequest.Timeout in milliseconds; a camera slower than this ends in a WebException
        /// and a false result.
        /// </summary>
        private const int TIMEOUT = 2000;

        /// <summary>
        /// カメラからネットワーク情報のgetdataに返される状態コード
        /// 1：正常
        /// 2：CPU負荷が高い状態（1以外の状態）
        /// </summary>
        private const string CAMERAGETDATASTATUSTRUE = "1";

        /// <summary>
        /// カメラからネットワーク情報のgetdataに返されるMACアドレスのキー
        /// </summary>
        private const string CAMERAMACKEY = "MAC";

        /// <summary>
        /// カメラからネットワーク情報のgetdataに返されるシリアルNoのキー
        /// </summary>
        private const string CAMERASERIALKEY = "SERIAL";

        /// <summary>
        /// カメラからネットワーク情報のgetdataに返される型名（機種）のキー
        /// </summary>
        private const string CAMNAMEANDMODELKEY = "NAME";

        /// <summary>
        /// カメラからネットワーク情報を
        /// キー=バリュー
        /// の形式で受信した場合のキーとバリューの区切り文字
        /// </summary>
        private const char CAMERAGETINFOSEPARATOR = '=';

        /// <summary>
        /// カメラからネットワーク情報をCSVで受信した場合のキーとバリューの区切り文字
        /// </summary>
        private const char CAMERAGETDATASEPARATOR = ',';

        /// <summary>
        /// Serves both as the req value sent to getdata and as the first CSV field of the reply
        /// line that carries the title.
        /// </summary>
        private const string CAMTITLE = "CAMTITLE";

        /// <summary>
        /// 獲得camera title
        /// </summary>
        /// <param name="camera"></param>
        /// <returns></returns>
        public static KeyValuePair<bool, string> GetCameraTitle(WPFLantedorCamera camera)
        {
            string url = "";
            if (!camera.IsHttps)
            {
                url = HTTP + camera.Ip + ":" + camera.Port.ToString() + "/cgi-bin/getdata?req=" + CAMTITLE;
            }
            else
            {
                url = HTTPS + camera.Ip + ":" + camera.Port.ToString() + "/cgi-bin/getdata?req=" + CAMTITLE;
            }
            // Result contract shared by all public methods: Key is success, and Value is the
            // HttpStatusCode name. It is "OK" on success, the error status such as "Unauthorized"
            // for a 401 reply, or "InternalServerError" when no HTTP response arrived.
            KeyValuePair<bool, string> restul = new KeyValuePair<bool, string>();
            System.Net.HttpWebRequest request = null;
            System.Net.HttpWebResponse response = null;
            try
            {
                request = (System.Net.HttpWebRequest)System.Net.HttpWebRequest.Create(url);
                request.Method = Get;
                // With KeepAlive off and Abort in finally, no connection is reused between calls.
                request.KeepAlive = false;
                request.Timeout = TIMEOUT;
                request.Credentials = new NetworkCredential(camera.UserName, camera.Password);
                // The callback is set on this request only, so the static flags decide whether the
                // camera's certificate is accepted for this call.
                request.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(OnRemoteCertificateValidationCallback);

                response = (System.Net.HttpWebResponse)request.GetResponse();
                using (StreamReader sr = new StreamReader(response.GetResponseStream(), Encoding.GetEncoding("utf-8")))
                {
                    // Reads until the end of the body; Peek returns -1 only there.
                    while (sr.Peek() != -1)
                    {
                        // 一行読み込む
                        string data = sr.ReadLine();
                        // The line is decoded before splitting, so entities such as &amp; in the
                        // title become their characters.
                        data = HttpUtility.HtmlDecode(data);
                        if (!string.IsNullOrEmpty(data))
                        {
                            // The split limit of 2 keeps commas inside the title: "CAMTITLE,Gate
                            // A, north" yields the name "Gate A, north".
                            string[] cameraInfoData = data.Split(new char[] { CAMERAGETDATASEPARATOR }, 2);
                            if (cameraInfoData != null && cameraInfoData.Length == 2 && cameraInfoData[0].Equals(CAMTITLE))
                            {
                                // A value of exactly "Not support" clears the name instead of
                                // storing it; lines with any other first field leave CameraName
                                // untouched.
                                if (!cameraInfoData[1].Equals("Not support"))
                                {
                                    camera.CameraName = cameraInfoData[1];
                                }
                                else
                                {
                                    camera.CameraName = "";
                                }
                            }
                        }
                    }
                    // Success is reported once the whole body has been read, even if no CAMTITLE
                    // line appeared; in that case CameraName keeps its earlier value.
                    restul = new KeyValuePair<bool, string>(true, response.StatusCode.ToString());
                }
            }
            catch (System.Net.WebException ex)
            {
                string statusCode = System.Net.HttpStatusCode.InternalServerError.ToString();
                // A WebException for an HTTP error status carries that response. Timeouts and
                // connection failures carry none, so the result keeps InternalServerError.
                response = response ?? (ex.Response as System.Net.HttpWebResponse);
                if (response != null)
                {
                    statusCode = response.StatusCode.ToString();
                }
                restul = new KeyValuePair<bool, string>(false, statusCode);

            }
            catch (Exception)
            {
                // Any other failure, such as the UriFormatException from an empty Ip, is reported
                // the same way as a missing response.
                restul = new KeyValuePair<bool, string>(false, System.Net.HttpStatusCode.InternalServerError.ToString());
            }
            finally
            {
                if (request != null)
                {
                    // Abort runs on every path and releases the connection, even when the response
                    // itself was never closed.
                    request.Abort();
                }
            }
            return restul;
        }
        /// <summary>
        /// 获取camera data
        /// </summary>
        /// <param name="camera"></param>
        /// <returns></returns>
        public static KeyValuePair<bool, string> GetCameraData(WPFLantedorCamera camera)
        {
            // Uses the same request and result handling as GetCameraTitle, but reads the getinfo
            // file as key=value lines instead of CSV.
            string url = "";
            if (!camera.IsHttps)
            {
                url = HTTP + camera.Ip + ":" + camera.Port.ToString() + "/cgi-bin/getinfo?file=1";
            }
            else
            {
                url = HTTPS + camera.Ip + ":" + camera.Port.ToString() + "/cgi-bin/getinfo?file=1";
            }
            KeyValuePair<bool, string> restul = new KeyValuePair<bool, string>();
            System.Net.HttpWebRequest request = null;
            System.Net.HttpWebResponse response = null;
            try
            {
                request = (System.Net.HttpWebRequest)System.Net.HttpWebRequest.Create(url);
                request.Method = Get;
                request.KeepAlive = false;
                request.Timeout = TIMEOUT;
                request.Credentials = new NetworkCredential(camera.UserName, camera.Password);
                request.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(OnRemoteCertificateValidationCallback);

                response = (System.Net.HttpWebResponse)request.GetResponse();
                using (StreamReader sr = new StreamReader(response.GetResponseStream(), Encoding.GetEncoding("utf-8")))
                {
                    while (sr.Peek() != -1)
                    {
                        // 一行読み込む
                        string data = sr.ReadLine();
                        if (!string.IsNullOrEmpty(data))
                        {
                            // Split has no limit here, so a value containing '=' gives more than
                            // two parts and the line is ignored. An exact "SERIAL=A1" line sets
                            // SerialNo to "A1".
                            string[] cameraInfoData = data.Split(CAMERAGETINFOSEPARATOR);
                            if (cameraInfoData != null && cameraInfoData.Length == 2)
                            {
                                // Keys are matched whole and case-sensitively. If a key appears
                                // twice, the later line wins.
                                if (cameraInfoData[0].Equals(CAMERASERIALKEY))
                                {
                                    camera.SerialNo = cameraInfoData[1];
                                }

                                if (cameraInfoData[0].Equals(CAMNAMEANDMODELKEY))
                                {
                                    camera.Model = cameraInfoData[1];
                                }

                                if (cameraInfoData[0].Equals(CAMERAMACKEY))
                                {
                                    camera.MacAddress = cameraInfoData[1];
                                }
                            }
                        }
                    }
                    restul = new KeyValuePair<bool, string>(true, response.StatusCode.ToString());
                }
            }
            catch (System.Net.WebException ex)
            {
                string statusCode = System.Net.HttpStatusCode.InternalServerError.ToString();
                response = response ?? (ex.Response as System.Net.HttpWebResponse);
                if (response != null)
                {
                    statusCode = response.StatusCode.ToString();
                }
                restul = new KeyValuePair<bool, string>(false, statusCode);

            }
            catch (Exception)
            {
                restul = new KeyValuePair<bool, string>(false, System.Net.HttpStatusCode.InternalServerError.ToString());
            }
            finally
            {
                if (request != null)
                {
                    request.Abort();
                }
            }
            return restul;
        }
        /// <summary>
        /// 获取camera info
        /// </summary>
        /// <param name="camera"></param>
        /// <returns></returns>
        public static KeyValuePair<bool, string> GetCameraInfo(WPFLantedorCamera camera)
        {
            // Sends the same getinfo request as GetCameraData, but uses only MAC and NAME, and
            // NAME fills both CameraName and Model.
            string url = "";
            if (!camera.IsHttps)
            {
                url = HTTP + camera.Ip + ":" + camera.Port.ToString() + "/cgi-bin/getinfo?file=1";
            }
            else
            {
                url = HTTPS + camera.Ip + ":" + camera.Port.ToString() + "/cgi-bin/getinfo?file=1";
            }
            KeyValuePair<bool, string> restul = new KeyValuePair<bool, string>();
            System.Net.HttpWebRequest request = null;
            System.Net.HttpWebResponse response = null;
            try
            {
                request = (System.Net.HttpWebRequest)System.Net.HttpWebRequest.Create(url);
                request.Method = Get;
                request.KeepAlive = false;
                request.Timeout = TIMEOUT;
                request.Credentials = new NetworkCredential(camera.UserName, camera.Password);
                request.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(OnRemoteCertificateValidationCallback);

                response = (System.Net.HttpWebResponse)request.GetResponse();
                using (StreamReader sr = new StreamReader(response.GetResponseStream(), Encoding.GetEncoding("utf-8")))
                {
                    while (sr.Peek() != -1)
                    {
                        // 一行読み込む
                        string data = sr.ReadLine();
                        if (!string.IsNullOrEmpty(data))
                        {
                            string[] cameraInfoData = data.Split(CAMERAGETINFOSEPARATOR);
                            if (cameraInfoData != null && cameraInfoData.Length == 2)
                            {
                                if (cameraInfoData[0].Equals(CAMERAMACKEY))
                                {
                                    camera.MacAddress = cameraInfoData[1];
                                }

                                if (cameraInfoData[0].Equals(CAMNAMEANDMODELKEY))//model is name
                                {
                                    // This overwrites any title stored by GetCameraTitle, so the
                                    // order of the two calls decides which name remains.
                                    camera.CameraName = cameraInfoData[1];
                                    camera.Model = camera.CameraName;
                                }
                            }
                        }
                    }
                    restul = new KeyValuePair<bool, string>(true, response.StatusCode.ToString());
                }
            }
            catch (System.Net.WebException ex)
            {
                string statusCode = System.Net.HttpStatusCode.InternalServerError.ToString();
                response = response ?? (ex.Response as System.Net.HttpWebResponse);
                if (response != null)
                {
                    statusCode = response.StatusCode.ToString();
                }
                restul = new KeyValuePair<bool, string>(false, statusCode);

            }
            catch (Exception)
            {
                restul = new KeyValuePair<bool, string>(false, System.Net.HttpStatusCode.InternalServerError.ToString());
            }
            finally
            {
                if (request != null)
                {
                    request.Abort();
                }
            }
            return restul;
        }
        /// <summary>
        /// 获取camera image
        /// </summary>
        /// <param name="camera"></param>
        /// <param name="no"></param>
        /// <returns></returns>

        public static KeyValuePair<bool, string> GetCameraImage(WPFLantedorCamera camera, int no = 0)
        {
            // no = 0 requests the camera's default image without a ch parameter; any other value
            // is sent as ch=no.
            string url = "";
            if (!camera.IsHttps)
            {
                if (no == 0)
                {
                    url = HTTP + camera.Ip + ":" + camera.Port.ToString() + "/cgi-bin/camera?resolution=" + ImageSize.ToString();
                }
                else
                {
                    url = HTTP + camera.Ip + ":" + camera.Port.ToString() + "/cgi-bin/camera?resolution=" + ImageSize.ToString() + "&ch=" + no.ToString();
                }
            }
            else
            {
                if (no == 0)
                {
                    url = HTTPS + camera.Ip + ":" + camera.Port.ToString() + "/cgi-bin/camera?resolution=" + ImageSize.ToString();
                }
                else
                {
                    url = HTTPS + camera.Ip + ":" + camera.Port.ToString() + "/cgi-bin/camera?resolution=" + ImageSize.ToString() + "&ch=" + no.ToString();
                }
            }

            KeyValuePair<bool, string> restul = new KeyValuePair<bool, string>();
            System.Net.HttpWebRequest request = null;
            System.Net.HttpWebResponse response = null;
            try
            {
                request = (System.Net.HttpWebRequest)System.Net.HttpWebRequest.Create(url);
                request.Method = Get;
                request.KeepAlive = false;
                request.Timeout = TIMEOUT;
                request.Credentials = new NetworkCredential(camera.UserName, camera.Password);
                request.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(OnRemoteCertificateValidationCallback);

                response = (System.Net.HttpWebResponse)request.GetResponse();

                // The initial buffer is the declared Content-Length, or 3072 bytes when the camera
                // declares none (ContentLength is -1) or zero.
                var length = 3 * 1024;
                if (response.ContentLength > 0)
                {
                    length = (int)response.ContentLength;
                }
                var buffs = new byte[length];

                var resStream = response.GetResponseStream();
                var bufferSize = 3 * 1024;
                int readSuccess = bufferSize;
                int already = 0;
                do
                {
                    // The buffer grows before each read so a full 3072-byte chunk always fits.
                    // Starting at 3072, the first pass resizes to 0 + 98304 bytes. With a
                    // Content-Length of 50000, it grows to 49152 + 98304 = 147456 once 49152 bytes
                    // have arrived.
                    if (already + bufferSize >= buffs.Length)
                    {
                        Array.Resize(ref buffs, already + (bufferSize << 5));
                    }
                    // Read may return fewer bytes than asked for; only a return of 0 ends the
                    // loop, so the whole body is read however the server splits it.
                    readSuccess = resStream.Read(buffs, already, bufferSize);
                    already += readSuccess;

                } while (0 < readSuccess);

                // Trims the buffer to the bytes actually received, so the JPEG scan and decoder
                // see no trailing zero padding.
                Array.Resize(ref buffs, already);

                // get Jpeg image Comment and check encrypt image
                EncryptImageAnalysis(buffs, camera);
                // WPF image types stay in AddCameraSnapshot: a failed image leaves the rest as it is
                AddCameraSnapshot(camera, no, buffs);

                buffs = null;

                // EncryptImage has already been set from the bytes above, so it stays set even if
                // AddCameraSnapshot throws; that exception skips this success result and the
                // stream closing, and the method returns false.
                restul = new KeyValuePair<bool, string>(true, response.StatusCode.ToString());
                resStream.Close();
                resStream.Dispose();
                response.Close();
                response.Dispose();
            }
            catch (System.Net.WebException ex)
            {
                string statusCode = System.Net.HttpStatusCode.InternalServerError.ToString();
                response = response ?? (ex.Response as System.Net.HttpWebResponse);
                if (response != null)
                {
                    statusCode = response.StatusCode.ToString();
                }
                restul = new KeyValuePair<bool, string>(false, statusCode);

            }
            catch (Exception)
            {
                restul = new KeyValuePair<bool, string>(false, System.Net.HttpStatusCode.InternalServerError.ToString());
            }
            finally
            {
                if (request != null)
                {
                    request.Abort();
                }
            }
            return restul;
        }
        /// <summary>
        /// 截图をCameraSnapshotListに追加 (BitmapImage)
        /// </summary>
        private static void AddCameraSnapshot(WPFLantedorCamera camera, int no, byte[] buffs)
        {
            // The list is created lazily, so a camera's first snapshot lands at index 0.
            if (camera.CameraSnapshotList == null)
            {
                camera.CameraSnapshotList = new System.Collections.Generic.List<CameraSnapshot>();
            }

            var camFrame = new CameraSnapshot();
            // Stores the channel number as passed (0 or 1..n), whereas UpdateCameraImage finds
            // entries by list position.
            camFrame.No = no;
            // Local wall-clock time, hours to seconds only.
            camFrame.updateTime = System.DateTime.Now.ToString("HH:mm:ss");

            MemoryStream imageStream = new MemoryStream(buffs);
            camFrame.BitmapImage = new BitmapImage();
            camFrame.BitmapImage.BeginInit();
            camFrame.BitmapImage.StreamSource = imageStream;
            // OnLoad decodes the whole image during EndInit, which is why the stream can be closed
            // right afterwards.
            camFrame.BitmapImage.CacheOption = BitmapCacheOption.OnLoad;
            camFrame.BitmapImage.EndInit();
            // Freezing makes the bitmap read-only, so threads other than the one that built it,
            // such as the UI thread, can use it.
            camFrame.BitmapImage.Freeze();

            imageStream.Close();
            imageStream.Dispose();

            // Entries are only ever appended here: each GetCameraImage call adds one more.
            camera.CameraSnapshotList.Add(camFrame);
        }
        /// <summary>
        /// 更新camera image
        /// </summary>
        /// <param name="camera"></param>
        /// <param name="no"></param>
        /// <returns></returns>
        public static KeyValuePair<bool, string> UpdateCameraImage(WPFLantedorCamera camera, int no = 0)
        {
            string url = "";
            if (!camera.IsHttps)
            {
                if (no == 0)
                {
                    url = HTTP + camera.Ip + ":" + camera.Port.ToString() + "/cgi-bin/camera?resolution=" + ImageSize.ToString();
                }
                else
                {
                    url = HTTP + camera.Ip + ":" + camera.Port.ToString() + "/cgi-bin/camera?resolution=" + ImageSize.ToString() + "&ch=" + no.ToString();
                }
            }
            else
            {
                if (no == 0)
                {
                    url = HTTPS + camera.Ip + ":" + camera.Port.ToString() + "/cgi-bin/camera?resolution=" + ImageSize.ToString();
                }
                else
                {
                    url = HTTPS + camera.Ip + ":" + camera.Port.ToString() + "/cgi-bin/camera?resolution=" + ImageSize.ToString() + "&ch=" + no.ToString();
                }
            }

            // Maps the channel number to a list position: 0 and 1 both go to index 0, and channel
            // 4 goes to index 3. This matches the list only if GetCameraImage appended channels in
            // order from 1, or once with 0. An index past the end throws, and the method reports
            // InternalServerError.
            no = no == 0 ? no : no - 1;

            KeyValuePair<bool, string> restul = new KeyValuePair<bool, string>();
            System.Net.HttpWebRequest request = null;
            System.Net.HttpWebResponse response = null;
            try
            {
                request = (System.Net.HttpWebRequest)System.Net.HttpWebRequest.Create(url);
                request.Method = Get;
                request.KeepAlive = false;
                request.Timeout = TIMEOUT;
                request.Credentials = new NetworkCredential(camera.UserName, camera.Password);

                response = (System.Net.HttpWebResponse)request.GetResponse();

                var length = 3 * 1024;
                if (response.ContentLength > 0)
                {
                    length = (int)response.ContentLength;
                }
                var buffs = new byte[length];

                var resStream = response.GetResponseStream();
                var bufferSize = 3 * 1024;
                int readSuccess = bufferSize;
                int already = 0;
                do
                {
                    if (already + bufferSize >= buffs.Length)
                    {
                        Array.Resize(ref buffs, already + (bufferSize << 5));
                    }
                    readSuccess = resStream.Read(buffs, already, bufferSize);
                    already += readSuccess;

                } while (0 < readSuccess);

                Array.Resize(ref buffs, already);
                if (camera.CameraSnapshotList[no].BitmapImage != null)
                {
                    camera.CameraSnapshotList[no].BitmapImage.StreamSource.Dispose();
                    camera.CameraSnapshotList[no].BitmapImage = null;
                }

                camera.CameraSnapshotList[no].BitmapImage = new BitmapImage();
                // If EndInit below throws, this entry keeps the new time and an uninitialised
                // BitmapImage, and the method returns false.
                camera.CameraSnapshotList[no].updateTime = System.DateTime.Now.ToString("HH:mm:ss");

                MemoryStream imageStream = new MemoryStream(buffs);
                camera.CameraSnapshotList[no].BitmapImage = new BitmapImage();
                camera.CameraSnapshotList[no].BitmapImage.BeginInit();
                camera.CameraSnapshotList[no].BitmapImage.StreamSource = imageStream;
                camera.CameraSnapshotList[no].BitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                camera.CameraSnapshotList[no].BitmapImage.EndInit();
                camera.CameraSnapshotList[no].BitmapImage.Freeze();
                imageStream.Close();
                imageStream.Dispose();
                buffs = null;
                restul = new KeyValuePair<bool, string>(true, response.StatusCode.ToString());
                resStream.Close();
                resStream.Dispose();
                response.Close();
                response.Dispose();
            }
            catch (System.Net.WebException ex)
            {
                string statusCode = System.Net.HttpStatusCode.InternalServerError.ToString();
                response = response ?? (ex.Response as System.Net.HttpWebResponse);
                if (response != null)
                {
                    statusCode = response.StatusCode.ToString();
                }
                restul = new KeyValuePair<bool, string>(false, statusCode);

            }
            catch (Exception)
            {
                restul = new KeyValuePair<bool, string>(false, System.Net.HttpStatusCode.InternalServerError.ToString());
            }
            finally
            {
                if (request != null)
                {
                    request.Abort();
                }
            }
            return restul;
        }

        /// <summary>
        /// Decides whether an HTTPS camera's certificate is accepted. After the early exits, ret
        /// starts as true and each failed check sets it to false, so every later check must pass.
        /// </summary>
        private static bool OnRemoteCertificateValidationCallback(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            var ret = true;

            if (!(sender is System.Net.HttpWebRequest))
            {//その他の場合は無条件に認証成功
                return true;
            }
            var request = (System.Net.HttpWebRequest)sender;
            //サーバ証明書検証を行わない場合は無条件に認証成功
            if (!_certValid)
            {
                return true;
            }

            //証明書チェーンエラーの場合
            if ((sslPolicyErrors & SslPolicyErrors.RemoteCertificateChainErrors) == SslPolicyErrors.RemoteCertificateChainErrors)
            {
                var isPerformCheckErrors = false;
                // 証明書の時間切れをチェックしたのか確認
                foreach (var chainStatus in chain.ChainStatus)
                {
                    if ((chainStatus.Status & X509ChainStatusFlags.NotTimeValid) ==
                        X509ChainStatusFlags.NotTimeValid)
                    {
                        isPerformCheckErrors = true;
                    }
                }

                // もし時間切れをチェックしなかったのなら認証失敗とする
                if (!isPerformCheckErrors)
                {
                    ret = false;
                }
            }

            // SSLポリシーエラーが証明書が用意されていないであったら認証失敗とする
            if ((sslPolicyErrors & SslPolicyErrors.RemoteCertificateNotAvailable) == SslPolicyErrors.RemoteCertificateNotAvailable)
            {
                ret = false;
            }

            //サーバ証明書の日付検証を行う場合
            if (_certValidTime)
            {
                //有効期限がない場合エラー
                if (!ValidationServerCertificate(certificate, chain))
                {
                    ret = false;
                }
            }
            return ret;
        }

        /// <summary>
        /// Compares the chain's verification time with the certificate's validity dates. It returns
        /// false if either date string cannot be parsed or the time falls outside the range.
        /// </summary>
        private static bool ValidationServerCertificate(X509Certificate certificate, X509Chain chain)
        {
            var ret = true;
            DateTime effectiveDate;
            DateTime expirationDate;
            //検証日
            var verificationDt = chain.ChainPolicy.VerificationTime;

            // The date strings are local-time text in the current culture, and TryParse reads them
            // with that same culture.
            if (!DateTime.TryParse(certificate.GetEffectiveDateString(), out effectiveDate))
            {
                ret = false;
            }
            if (!DateTime.TryParse(certificate.GetExpirationDateString(), out expirationDate))
            {
                ret = false;
            }

            //検証対象日が証明書の有効期間内に収まっていない場合は認証失敗
            if (verificationDt < effectiveDate ||
                verificationDt > expirationDate)
            {
                ret = false;
            }
            return ret;
        }

        /// <summary>
        /// Sets camera.EncryptImage from the first JPEG COM segment. It becomes true only when that
        /// segment's payload holds the id byte and the mode byte equals 1.
        /// </summary>
        private static void EncryptImageAnalysis(byte[] arrayRes, WPFLantedorCamera camera)
        {
            // Reset first, so every early return below leaves the flag false.
            camera.EncryptImage = false;
            if (arrayRes == null)
            {
                return;
            }

            // JPEG Image Comment Start[2 Bytes]
            int indexOfImageStart = Array.IndexOf<byte>(arrayRes, (byte)JPEG_COM_ID);
            // only a 0xFE right after 0xFF starts it: image data holds 0xFE bytes too
            while (indexOfImageStart != -1 && (indexOfImageStart == 0 || arrayRes[indexOfImageStart - 1] != (byte)(JPEG_COM_ID >> 8)))
            {
                // The search continues after the previous hit. For example, bytes FF D8 FE 12 FF
                // FE skip the FE at index 2 and stop at index 5.
                indexOfImageStart = Array.IndexOf<byte>(arrayRes, (byte)JPEG_COM_ID, indexOfImageStart + 1);
            }
            // no comment segment: not an encrypted image
            if (indexOfImageStart == -1)
            {
                // Also reached for an empty array, since no index is found.
                return;
            }
            // JPEG Image Comment Data Size(It include "Comment Start")[2 Bytes]
            short jpegImageDataSize = System.Net.IPAddress.NetworkToHostOrder(BitConverter.ToInt16(arrayRes, indexOfImageStart + 1));

            //Next Loop
            indexOfImageStart += JPEG_COM_LENGTH;

            // Worked example for FF FE 00 0A at indices 0..3: the length read is 10 (converted
            // from big-endian) and the index is now 3. The search therefore covers 10 bytes
            // starting at 4, the first payload byte.
            int encryptionIdIndex = Array.IndexOf<byte>(arrayRes, (byte)FLAME_ENCRYPTION_ID, indexOfImageStart + 1, jpegImageDataSize);
            if (encryptionIdIndex != -1)
            {
                // The mode byte is read at a fixed position, payload byte 4 (index 3 + 4 + 1 = 8
                // in the example above), not relative to where the id byte was found.
                indexOfImageStart += FLAME_ENCRYPTION_MODE_INDEX;
                if (arrayRes[indexOfImageStart + 1] == FLAME_ENCRYPTION_MODE_ON)
                {
                    camera.EncryptImage = true;
                }
            }
        }

    }
}
