using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml.Serialization;

namespace Lorvolin.Bus.AdminConsole.AcWpfControl
{
    /// <summary>
    /// Saved as XML under the root element ICTOption. Element names come from the XmlElement
    /// attributes and differ from some property names: OutputDirPath is written as OutputPath, and
    /// Advertisement as CheckedDateNotice. Changing an attribute makes older files fail to load,
    /// and Load then deletes them.
    /// </summary>
    [Serializable]
    [XmlRoot("ICTOption")]
    public class OptionDataClass
    {
        /// <summary>
        /// This is static and shared by Load, Save, Delete and IsExistFile. Each one combines it
        /// with the directory passed in, so the same directory always means the same file.
        /// </summary>
        public static string FILENAME = "ICT_Option.xml";

        /// <summary>
        /// A fresh install sees these values. A setting missing from a loaded file also keeps its
        /// value from here, because XmlSerializer builds each instance through this constructor.
        /// </summary>
        public OptionDataClass()
        {
            // version information
            VersionUpCheck = true; // checked
            SendAnonData = true; // checked
            ActionMode = 0;// select

            // The list is always created here, so ImportData and Clone can Clear and AddRange it
            // on this side without a null check.
            MenuUsedList = new List<MenuUsedOneData>();
            MenuUsedList.Add(new MenuUsedOneData(2, true)); // Add for low image Box
            MenuUsedList.Add(new MenuUsedOneData(3, false));
            MenuUsedList.Add(new MenuUsedOneData(8, false));
            MenuUsedList.Add(new MenuUsedOneData(9, false));
            MenuUsedList.Add(new MenuUsedOneData(10, false));
            MenuUsedList.Add(new MenuUsedOneData(11, false));


            FirstDetect = true; // checked
            NoDispFirstView = false; // not checked
            ParallelCnt = 4; // select
            DetectTime = 2; // select
            PingCheck = true; // checked
            Wireless = false; // not checked
            NicNumber = 0; // select
            NicMacAddr = string.Empty; // Mac address
            FirmUpWithLog = false; // not checked
            UseContent = true;

            CamSetNextDraw = false;// not checked

            CU980VerUp = 0; // not checked　
            CheckMultipleStartup = 1;// checked
            CamEvrCount = 5;//  5 time
            CamEvrInterval = 30;		// 30 sec

            // the Other tab of the Option-Setting
            OutputDirPath = string.Empty;
            JPEGDownload640Fixed = true; // checked
            FTPPortNo = 21; // 21
            TelNetPortNo = 23;	// It is telnet72 if it is NSP. 23OK

            // the Display tab of the Option-Setting
            Language = 0;				// japan...language 0
            CoopBrowser = 0;			// HTTP
            FontSizeType = 14;			// Small
            ThemeColor = 0;				// White

            // the Option is Depended this order.
            FileUpdateCategory = 1;		// default value is update all, value is not depended can be changed but apply as option 2015-03-05

            Advertisement = 0;         // 2015-07-24

            ExtInstallMode = 0;       // 2016-01-26
            ExtAuthUseContent = false;// 2016-01-29

            WordIdDraw = false; // lock功能开启关闭

            CertificateValid = false; // Certificateチェックボックス状態

            CertificateValidTime = false; // ActiveX証明書の有効性を確認する 

            UserInfoMessageCount = 9; // ThinArrayでつけていたカラム数が9個になったので定数で持たないといけなくなりました。

            // ICT利用明細書をICT_Option.xmlで制御
            UserGUID = "35837a7a-d7a2-4a84-b7b7-9620020d4e21";
            LogTime = "2022/02/28";
            LogStratTime = "2022/02/28";

            // KMS変更対応 START
            IsKmsDialogViewCheck = false;
            // KMS変更対応 END
        }

        /// <summary>
        /// imports the data
        /// </summary>
        public void ImportData(OptionDataClass data)
        {
            // version information
            VersionUpCheck = data.VersionUpCheck;
            SendAnonData = data.SendAnonData;
            ActionMode = data.ActionMode;
            MenuUsedList.Clear(); // dataにMenuUsedListがnullの可能性もあるのでまずはClear 2015-04-21
            // ToArray copies the list, not its items. Both option objects end up holding the same
            // MenuUsedOneData instances, so changing IsUsed on one shows in the other.
            MenuUsedList.AddRange(data.MenuUsedList.ToArray()); // clone

            FirstDetect = data.FirstDetect;
            NoDispFirstView = data.NoDispFirstView;
            ParallelCnt = data.ParallelCnt;
            DetectTime = data.DetectTime;
            PingCheck = data.PingCheck;
            Wireless = data.Wireless;
            NicNumber = data.NicNumber; // clone
            NicMacAddr = data.NicMacAddr;   // 2017-07-05 add for xgen
            FirmUpWithLog = data.FirmUpWithLog;
            UseContent = data.UseContent;
            CamSetNextDraw = data.CamSetNextDraw;// Option-Editingを設定完了後に自動で開くチェックボックスの設定状態

            CamEvrCount = data.CamEvrCount;
            CamEvrInterval = data.CamEvrInterval;

            CU980VerUp = data.CU980VerUp; // clone
            CheckMultipleStartup = data.CheckMultipleStartup; //多重起動チェック
            FTPPortNo = data.FTPPortNo; // adding the ftp port no of No15-00628
            TelNetPortNo = data.TelNetPortNo;

            // the Other tab of the Option-Setting
            OutputDirPath = data.OutputDirPath;
            JPEGDownload640Fixed = data.JPEGDownload640Fixed;

            // the Display tab of the Option-Setting
            Language = data.Language; // clone
            CoopBrowser = data.CoopBrowser;
            FontSizeType = data.FontSizeType; // clone
            ThemeColor = data.ThemeColor; // clone
            FileUpdateCategory = data.FileUpdateCategory; // clone
            Advertisement = data.Advertisement;// clone
            ExtInstallMode = data.ExtInstallMode;// clone () 2016/1/26
            ExtAuthUseContent = data.ExtAuthUseContent;// clon (2016/1/29)
            WordIdDraw = data.WordIdDraw;

            CertificateValid = data.CertificateValid;

            CertificateValidTime = data.CertificateValidTime;

            UserInfoMessageCount = data.UserInfoMessageCount;

            // ICT利用明細書をICT_Option.xmlで制御
            if (data.UserGUID.Equals(""))
            {
                // An empty stored user ID gets a new GUID, and the start date becomes today. Both
                // are also written into data, so the caller's instance changes too, and the next
                // Save keeps them.
                data.UserGUID = Guid.NewGuid().ToString();
                // In this custom format '/' is the culture's date separator, so the stored text
                // follows the current culture.
                data.LogStratTime = DateTime.Now.ToString("yyyy/MM/dd");
            }

            UserGUID = data.UserGUID;
            LogTime = data.LogTime;
            LogStratTime = data.LogStratTime;

            // KMS変更対応 START
            IsKmsDialogViewCheck = data.IsKmsDialogViewCheck;
            // KMS変更対応 END
        }

        /// <summary>
        /// This starts from the constructor defaults and overwrites only the properties assigned
        /// below. Anything not assigned keeps its default rather than this object's value.
        /// </summary>
        public OptionDataClass Clone()
        {
            OptionDataClass optDataClone = new OptionDataClass();
            // version information
            optDataClone.VersionUpCheck = this.VersionUpCheck;
            optDataClone.SendAnonData = this.SendAnonData;
            optDataClone.ActionMode = this.ActionMode;
            optDataClone.MenuUsedList.Clear(); // dataにMenuUsedListがnullの可能性もあるのでまずはClear 2015-04-21
            // The MenuUsedOneData items are shared with this instance, as in ImportData.
            optDataClone.MenuUsedList.AddRange(this.MenuUsedList.ToArray()); // clone
            optDataClone.FirstDetect = this.FirstDetect;
            optDataClone.NoDispFirstView = this.NoDispFirstView;
            optDataClone.ParallelCnt = this.ParallelCnt;
            optDataClone.DetectTime = this.DetectTime;
            optDataClone.PingCheck = this.PingCheck;
            optDataClone.Wireless = this.Wireless;
            optDataClone.NicNumber = this.NicNumber; // clone
            optDataClone.NicMacAddr = this.NicMacAddr;   // 2017-07-05 add for xgen
            optDataClone.FirmUpWithLog = this.FirmUpWithLog;
            optDataClone.UseContent = this.UseContent;
            optDataClone.CamSetNextDraw = this.CamSetNextDraw;
            optDataClone.CamEvrCount = this.CamEvrCount;
            optDataClone.CamEvrInterval = this.CamEvrInterval;
            optDataClone.CU980VerUp = this.CU980VerUp; // clone
            optDataClone.CheckMultipleStartup = this.CheckMultipleStartup; //多重起動チェック
            optDataClone.FTPPortNo = this.FTPPortNo; // adding the ftp port no of No15-00628
            optDataClone.TelNetPortNo = this.TelNetPortNo;

            // the Other tab of the Option-Setting
            optDataClone.OutputDirPath = this.OutputDirPath;
            optDataClone.JPEGDownload640Fixed = this.JPEGDownload640Fixed;

            // the Display tab of the Option-Setting
            optDataClone.Language = this.Language; // clone
            optDataClone.CoopBrowser = this.CoopBrowser;
            optDataClone.FontSizeType = this.FontSizeType; // clone
            optDataClone.ThemeColor = this.ThemeColor; // clone
            optDataClone.FileUpdateCategory = this.FileUpdateCategory; // clone
            optDataClone.Advertisement = this.Advertisement;// clone
            optDataClone.ExtInstallMode = this.ExtInstallMode;// clone (2016/1/26)
            optDataClone.ExtAuthUseContent = this.ExtAuthUseContent;// clon (2016/1/29)
            optDataClone.WordIdDraw = this.WordIdDraw;
            optDataClone.CertificateValid = this.CertificateValid;
            optDataClone.CertificateValidTime = this.CertificateValidTime;

            optDataClone.UserInfoMessageCount = this.UserInfoMessageCount;
            optDataClone.UserGUID = this.UserGUID;
            optDataClone.LogTime = this.LogTime;
            optDataClone.LogStratTime = this.LogStratTime;

            // KMS変更対応 START
            optDataClone.IsKmsDialogViewCheck = this.IsKmsDialogViewCheck;
            // KMS変更対応 END
            return optDataClone;
        }

        /// <summary>
        /// 「ロード」ボタンイベント
        /// </summary>
        public bool Load(string path)
        {
            // path is a directory; the file name is appended here.
            string filepath = System.IO.Path.Combine(path, FILENAME);
            OptionDataClass loadedOption = new OptionDataClass();
            loadedOption.MenuUsedList.Clear();
            // A missing file is not an error: this object keeps its current values and true is
            // returned.
            if (System.IO.File.Exists(filepath))
            {
                // If it is already existed, the option is read.
                FileStream fs = new FileStream(filepath, FileMode.Open, FileAccess.Read);
                try
                {
                    XmlSerializer serializer;

                    serializer = new XmlSerializer(typeof(OptionDataClass));
                    // Deserialize goes through the parameterless constructor, so the default menu
                    // entries can stay with the file's entries appended after them, and MenuIDs
                    // can repeat.
                    loadedOption = (OptionDataClass)serializer.Deserialize(fs);

                    fs.Close();

                    // Everything is copied into this object first; the menu list may be replaced
                    // again below.
                    this.ImportData(loadedOption); //OptionDataの内容コピー

                    // Check maximum of action histories.
                    if (this.MenuUsedList.Count > 10)
                    {
                        List<MenuUsedOneData> menuList = new List<MenuUsedOneData>();
                        Dictionary<int, bool> seenMenuIds = new Dictionary<int, bool>();
                        // Walking from the end keeps the last entry for each MenuID, drops earlier
                        // ones and gives the result in reverse order. Example: IDs 2,3,2,8 become
                        // 8,2,3, with the 2 taken from the third position.
                        for (int i = loadedOption.MenuUsedList.Count - 1; i >= 0; i--)
                        {
                            MenuUsedOneData data = loadedOption.MenuUsedList[i];
                            if (!seenMenuIds.ContainsKey(data.MenuID))
                            {
                                // New instances are made, so the rebuilt list shares no items with
                                // loadedOption.
                                menuList.Add(new MenuUsedOneData(data.MenuID, data.IsUsed));
                                seenMenuIds.Add(data.MenuID, true);
                            }
                        }
                        this.MenuUsedList = menuList;
                    }
                }
                catch (Exception ex)
                {
                    // On any read or parse failure the message goes to ErrMessage and the file is
                    // deleted, so the next Save writes a fresh one. This object stays as it was at
                    // the point of failure.
                    fs.Close();
                    this.ErrMessage = ex.Message;

                    try
                    {
                        System.IO.File.Delete(filepath);
                    }
                    catch
                    {
                        // Option単独で更新された際に、ロックしている可能性がある(StopPictureやDetect中)
                        // 再度新規作成（保存）を実施するため、ここの失敗は無視する。
                    }
                    // False means the file could not be used. The file may still exist if the
                    // delete above failed.
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// 「保存」ボタンイベント
        /// </summary>
        public bool Save(string path)
        {
            // The directory is created when missing, so Save works on a first run.
            if (!System.IO.Directory.Exists(path))
            {
                System.IO.Directory.CreateDirectory(path);
            }

            string filepath = System.IO.Path.Combine(path, FILENAME);
            FileStream fs = null;

            // create the file
            try
            {
                // FileMode.Create truncates an existing file or makes a new one. If the file
                // cannot be opened, for example while another process holds it, nothing is written
                // and false is returned.
                fs = new FileStream(filepath, FileMode.Create);
            }
            catch (Exception ex)
            {
                // because it cannot load a file when another person uses a file
                this.ErrMessage = ex.Message;
                return false;
            }

            // serialize the file
            StreamWriter sw = new StreamWriter(fs, System.Text.Encoding.UTF8);
            try
            {
                // UserGUID and LogStratTime are held aside and put back after serializing, so the
                // object keeps the values it had before the call.
                string tempGUID = UserGUID;
                string tempStartTime = LogStratTime;
                XmlSerializer serializer = new XmlSerializer(typeof(OptionDataClass));
                serializer.Serialize(sw, this);
                UserGUID = tempGUID;
                LogStratTime = tempStartTime;
            }
            catch (Exception ex)
            {
                this.ErrMessage = ex.Message;
                return false;
            }
            finally
            {
                // This runs on success and on failure. Closing the writer also closes the
                // underlying FileStream, which frees the file for the next Load or Save.
                sw.Flush();
                sw.Close();
            }
            return true;
        }

        /// <summary>
        /// 「削除」ボタンイベント
        /// </summary>
        public bool Delete(string path)
        {
            string filepath = System.IO.Path.Combine(path, FILENAME);

            // Returns true when the file is absent and false only when the delete itself throws.
            if (System.IO.File.Exists(filepath))
            {
                try { System.IO.File.Delete(filepath); }
                catch
                {
                    return false;
                }
            }
            return true;
        }

        public bool IsExistFile(string dirPath)
        {
            // This checks the same path Load and Save use; it does not open or validate the file.
            return System.IO.File.Exists(System.IO.Path.Combine(dirPath, FILENAME));
        }

        /// <summary>
        /// バージョン情報 version information
        /// </summary>
        [System.Xml.Serialization.XmlElement("VersionUpCheck")]
        public bool VersionUpCheck { get; set; }

        /// <summary>
        /// 「匿名情報の送信への協力」checkbox情報 information of "Cooperation to transmission of unknown information"
        /// </summary>
        [System.Xml.Serialization.XmlElement("SendAnonData")]
        public bool SendAnonData { get; set; }

        /// <summary>
        /// the selected action mode
        /// </summary>
        [System.Xml.Serialization.XmlElement("ActionMode")]
        public int ActionMode { get; set; } // selected information

        /// <summary>
        /// メニュー使用状況一覧 Menu usage situation list
        /// </summary>
        [System.Xml.Serialization.XmlElement("MenuUsedList")]
        public List<MenuUsedOneData> MenuUsedList { get; set; }

        /// <summary>
        /// 「開始時にカメラを自動で検出する。」 "It detects a camera automatically at the start."
        /// </summary>
        [System.Xml.Serialization.XmlElement("FirstDetect")]
        public bool FirstDetect { get; set; } // checkbox

        /// <summary>
        /// 「ようこそ」画面を開始時に表示しない。 Don't display the "Welcome" screen at the start
        /// </summary>
        [System.Xml.Serialization.XmlElement("NoDispFirstView")]
        public bool NoDispFirstView { get; set; } // checkbox;

        /// <summary>
        /// the number of parallel the auto investigating camera
        /// </summary>
        [System.Xml.Serialization.XmlElement("ParallelCnt")]
        public int ParallelCnt { get; set; } // selected information

        /// <summary>
        /// current (unused) the investigation time
        /// </summary>
        [System.Xml.Serialization.XmlElement("DetectTime")]
        public int DetectTime { get; set; } // selected information

        /// <summary>
        /// 「検出対象カメラの重複チェックをSSIDで実施する。」checkbox
        /// </summary>
        [System.Xml.Serialization.XmlElement("PingCheck")]
        public bool PingCheck { get; set; } // checkbox

        /// <summary>
        /// wireless LAN
        /// </summary>
        [System.Xml.Serialization.XmlElement("Wireless")]
        public bool Wireless { get; set; } // checkbox

        /// <summary>
        /// select NIC information（No） info
        /// </summary>
        [System.Xml.Serialization.XmlElement("NicNumber")]
        public int NicNumber { get; set; } // Mac address number selection

        /// <summary>
        /// select NIC information（MacAddr） info
        /// </summary>
        [System.Xml.Serialization.XmlElement("NicMacAddr")]
        public string NicMacAddr { get; set; } // Mac address

        /// <summary>
        /// 「ログ収集をする。」checkbox info
        /// </summary>
        [System.Xml.Serialization.XmlElement("FirmUpWithLog")]
        public bool FirmUpWithLog { get; set; } // checkbox

        /// <summary>
        /// 画面のコピー先
        /// </summary>
        [System.Xml.Serialization.XmlElement("OutputPath")]
        public string OutputDirPath { get; set; } // term

        /// <summary>
        /// JPEGをダウンロードして表示するバッチ
        /// </summary>
        [System.Xml.Serialization.XmlElement("JPEGDownload640Fixed")]
        public bool JPEGDownload640Fixed { get; set; } // checkbox

        /// <summary>
        /// selected the language
        /// </summary>
        [System.Xml.Serialization.XmlElement("Language")]
        public int Language { get; set; } // selected information

        /// <summary>
        /// the Internet explorer is displayed
        /// </summary>
        [System.Xml.Serialization.XmlElement("CoopBrowser")]
        public int CoopBrowser { get; set; } // selected information

        /// <summary>
        /// the font size of the display screen
        /// </summary>
        [System.Xml.Serialization.XmlElement("FontSizeType")]
        public int FontSizeType { get; set; } // selected information

        /// <summary>
        /// the theme color of the display screen
        /// </summary>
        [System.Xml.Serialization.XmlElement("ThemeColor")]
        public int ThemeColor { get; set; } // selected information

        /// <summary>
        /// at the time of next is to download a data from the camera for a sending object before run "the Setting-Editing".
        /// </summary>
        [System.Xml.Serialization.XmlElement("UseContent")]
        public bool UseContent { get; set; } // checkbox

        /// <summary>
        /// "It is automatically predicated to the Option-Editing after it carrying-out setting"
        /// </summary>
        [System.Xml.Serialization.XmlElement("CamSetNextDraw")]
        public bool CamSetNextDraw { get; set; } // checkbox

        /// <summary>
        /// the retry count
        /// </summary>
        [System.Xml.Serialization.XmlElement("CamEvrCount")]
        public int CamEvrCount { get; set; }

        /// <summary>
        /// the retry interval (sec)
        /// </summary>
        [System.Xml.Serialization.XmlElement("CamEvrInterval")]
        public int CamEvrInterval { get; set; }

        /// <summary>
        /// the NW-900 (up to -10) camera firm version
        /// </summary>
        public int CU980VerUp { get; set; } // checkbox

        /// <summary>
        /// the valid start-up check at the time of CU880 firm version upgrading
        /// </summary>
        [System.Xml.Serialization.XmlElement("CheckMultipleStartup")]
        public int CheckMultipleStartup { get; set; }

        /// <summary>
        /// the FTP port no.
        /// </summary>
        [System.Xml.Serialization.XmlElement("FTPPortNo")]
        public int FTPPortNo { get; set; }

        /// <summary>
        /// the telnet port no.
        /// </summary>
        [System.Xml.Serialization.XmlElement("TelNetPortNo")]
        public int TelNetPortNo { get; set; }


        /// <summary>
        /// ネットワーク設定一括用MACアドレス MACAddress for the network setting collective
        /// </summary>
        public string SelIpAddr { get; set; }

        /// <summary>
        /// error message
        /// </summary>
        public string ErrMessage { get; set; }

        /// <summary>
        /// 0: NW-900 (up to-10) 1: do a NW-900 (up to -11) above
        /// </summary>
        public int FileUpdateCategory { get; set; } // option, the setting is possible


        /// <summary>
        /// the date of the notice of No15-00279 was confirmed
        /// </summary>
        [System.Xml.Serialization.XmlElement("CheckedDateNotice")]
        public int Advertisement { get; set; }

        ///<summary>
        ///初期値0
        /// 00とNULLの場合はINSTALLERからのインストレーション
        /// 01の場合はICTからのインストレーション
        ///</summary>
        [System.Xml.Serialization.XmlElement("ExtInstallMode")]
        public int ExtInstallMode { get; set; }

        ///<summary>
        ///認証のContent制御はICTを使った場合は無条件でON
        ///初期値は0
        /// OFF = 0
        /// ON  = 1
        ///</summary>
        [System.Xml.Serialization.XmlElement("ExtAuthUseContent")]
        public bool ExtAuthUseContent { get; set; }

        /// <summary>
        /// //2016/12/21 xgen lock判断
        /// </summary>
        [System.Xml.Serialization.XmlElement("WordIdDraw")]
        public bool WordIdDraw { get; set; }

        /// <summary>
        /// 2017/07/24 Certificateチェックボックス状態、使用しない
        /// </summary>
        [System.Xml.Serialization.XmlElement("CertificateValid")]
        public bool CertificateValid { get; set; }

        /// <summary>
        /// 2017/08/14 Application ユーザー ()
        /// </summary>
        [System.Xml.Serialization.XmlElement("CertificateValidTime")]
        public bool CertificateValidTime { get; set; }
        /// <summary>
        /// 利用明細使用時の文言数（template.xmlの文言数）
        /// </summary>
        [System.Xml.Serialization.XmlElement("UserInfoMessageCount")]
        public int UserInfoMessageCount { get; set; }

        /// <summary>
        /// ICT利用明細書で使用するユーザーID
        /// </summary>
        [System.Xml.Serialization.XmlElement("UserGUID")]
        public string UserGUID { get; set; }

        /// <summary>
        /// ICT利用明細書で使用する初回利用開始日
        /// </summary>
        [System.Xml.Serialization.XmlElement("LogStratTime")]
        public string LogStratTime { get; set; }

        /// <summary>
        /// ICT利用明細書で使用する利用明細の取得日時
        /// </summary>
        [System.Xml.Serialization.XmlElement("LogTime")]
        public string LogTime { get; set; }

        // KMS変更対応 START
        /// <summary>
        /// KMSダイアログからICT_PKGで「表示しない」ボタンを押下をした
        /// </summary>
        [System.Xml.Serialization.XmlElement("IsKmsDialogViewCheck")]
        public bool IsKmsDialogViewCheck { get; set; }
        // KMS変更対応 END
    }

    /// <summary>
    /// the structure of data the  regarding of the použit menu
    /// </summary>
    [Serializable]
    [XmlRoot(ElementName = "xml_data")]
    [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Demand, SerializationFormatter = true)]
    public class MenuUsedOneData
    {
        /// <summary>
        /// XmlSerializer needs this public parameterless constructor. Entries read without MenuID
        /// or IsUsed elements keep 0 and true.
        /// </summary>
        public MenuUsedOneData()
        {
            MenuID = 0;
            IsUsed = true;
        }

        /// <summary>
        /// Used for the constructor defaults and for the rebuilt list in Load.
        /// </summary>
        public MenuUsedOneData(int menuID, bool isUsed)
        {
            MenuID = menuID;
            IsUsed = isUsed;
        }

        /// the ID of menu
        [System.Xml.Serialization.XmlElement("MenuID")]
        public int MenuID { get; set; }

        /// the Boolean of treatd
        [System.Xml.Serialization.XmlElement("IsUsed")]
        public bool IsUsed { get; set; }
    }
}
